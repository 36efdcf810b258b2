namespace Model.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスを ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Model.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資源検索に関する現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   {0} はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Alias {
            get {
                return ResourceManager.GetString("Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ({0},{1}) はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ArrayIndex {
            get {
                return ResourceManager.GetString("ArrayIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   BLOCK はローカライズされた文字列を検索します。
        /// </summary>
        internal static string BLOCKNAME {
            get {
                return ResourceManager.GetString("BLOCKNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   チャネル名 はローカライズされた文字列を検索します。
        /// </summary>
        internal static string CAPTION_NAME {
            get {
                return ResourceManager.GetString("CAPTION_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ChannelName はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ChannelName {
            get {
                return ResourceManager.GetString("ChannelName", resourceCulture);
            }
        }

        /// <summary>
        ///   ChannelType はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ChannelType {
            get {
                return ResourceManager.GetString("ChannelType", resourceCulture);
            }
        }

        /// <summary>
        ///   Customer Name はローカライズされた文字列を検索します。
        /// </summary>
        internal static string CustomerName
        {
            get
            {
                return ResourceManager.GetString("CustomerName", resourceCulture);
            }
        }

        /// <summary>
        ///   {0} はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Description
        {
            get
            {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        /// <summary>
        ///   計測有効シグナル選択で選ばれたシグナルを表示はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Dialog_Title_Mapping {
            get {
                return ResourceManager.GetString("Dialog_Title_Mapping", resourceCulture);
            }
        }

        /// <summary>
        ///   ADXパラメータ一覧から選んで...　はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Dialog_Title_Select
        {
            get
            {
                return ResourceManager.GetString("Dialog_Title_Select", resourceCulture);
            }
        }

        /// <summary>
        ///   Dimensions はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Dimensions {
            get {
                return ResourceManager.GetString("Dimensions", resourceCulture);
            }
        }

        /// <summary>
        ///   Driver Name はローカライズされた文字列を検索します。
        /// </summary>
        internal static string DriverName {
            get {
                return ResourceManager.GetString("DriverName", resourceCulture);
            }
        }

        /// <summary>
        ///   入力した文字列と同じ名前のシグナルが既に存在しています はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_DUPLICATEDCHANNELNAME
        {
            get
            {
                return ResourceManager.GetString("ERROR_DUPLICATEDCHANNELNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   入力した文字列と同じカスタム名のシグナルがすでに存在しています はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_DUPLICATEDCUSTOMERNAME
        {
            get
            {
                return ResourceManager.GetString("ERROR_DUPLICATEDCUSTOMERNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   履歴の個数が最大値({0})を超えています。最大数を超える設定は無効となります。再度行ってくだ はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_EXCEEDHISTORYCOUNT
        {
            get
            {
                return ResourceManager.GetString("ERROR_EXCEEDHISTORYCOUNT", resourceCulture);
            }
        }

        /// <summary>
        ///   計測有効シグナルの個数がTestStandの最大値({0})を超えています。最大数を超える設定は無効とな はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERROR_EXCEEDSIGNALCOUNT
        {
            get
            {
                return ResourceManager.GetString("ERROR_EXCEEDSIGNALCOUNT", resourceCulture);
            }
        }

        /// <summary>
        ///   チャネル名を入力 はローカライズされた文字列を検索します。
        /// </summary>
        internal static string FINDPANEL_NULLTEXT {
            get {
                return ResourceManager.GetString("FINDPANEL_NULLTEXT", resourceCulture);
            }
        }

        /// <summary>
        ///   High EU はローカライズされた文字列を検索します。
        /// </summary>
        internal static string HighEU {
            get {
                return ResourceManager.GetString("HighEU", resourceCulture);
            }
        }

        /// <summary>
        ///   High Limit はローカライズされた文字列を検索します。
        /// </summary>
        internal static string HighLimit {
            get {
                return ResourceManager.GetString("HighLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   High Warning はローカライズされた文字列を検索します。
        /// </summary>
        internal static string HighWarning {
            get {
                return ResourceManager.GetString("HighWarning", resourceCulture);
            }
        }
        
        internal static string LimitActive {
            get {
                return ResourceManager.GetString("LimitActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon LinkErrorConnectedIcon {
            get {
                object obj = ResourceManager.GetObject("LinkErrorConnectedIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon LinkErrorDefinedIcon {
            get {
                object obj = ResourceManager.GetObject("LinkErrorDefinedIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon LinkErrorModelIcon {
            get {
                object obj = ResourceManager.GetObject("LinkErrorModelIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon LinkErrorNoneIcon {
            get {
                object obj = ResourceManager.GetObject("LinkErrorNoneIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon LinkErrorRDBIcon {
            get {
                object obj = ResourceManager.GetObject("LinkErrorRDBIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Low EU はローカライズされた文字列を検索します。
        /// </summary>
        internal static string LowEU {
            get {
                return ResourceManager.GetString("LowEU", resourceCulture);
            }
        }

        /// <summary>
        ///   Low Limit はローカライズされた文字列を検索します。
        /// </summary>
        internal static string LowLimit {
            get {
                return ResourceManager.GetString("LowLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Low Warning はローカライズされた文字列を検索します。
        /// </summary>
        internal static string LowWarning {
            get {
                return ResourceManager.GetString("LowWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon MappingDialog {
            get {
                object obj = ResourceManager.GetObject("MappingDialog", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Map Status はローカライズされた文字列を検索します。
        /// </summary>
        internal static string MapStatus {
            get {
                return ResourceManager.GetString("MapStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Model Data Type はローカライズされた文字列を検索します。
        /// </summary>
        internal static string ModelDataType {
            get {
                return ResourceManager.GetString("ModelDataType", resourceCulture);
            }
        }

        /// <summary>
        ///   MODEL はローカライズされた文字列を検索します。
        /// </summary>
        internal static string MODELNAME {
            get {
                return ResourceManager.GetString("MODELNAME", resourceCulture);
            }
        }

        /// <summary>
        ///   SQL Server からモデルデータを取得中です はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Msg_LoadingModelInfo {
            get {
                return ResourceManager.GetString("Msg_LoadingModelInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   {0} はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Msg_NotFound_2 {
            get {
                return ResourceManager.GetString("Msg_NotFound_2", resourceCulture);
            }
        }

        /// <summary>
        ///   Name はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon ParamIcon {
            get {
                object obj = ResourceManager.GetObject("ParamIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Persistent Value はローカライズされた文字列を検索します。
        /// </summary>
        internal static string PersistentValue {
            get {
                return ResourceManager.GetString("PersistentValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Precision はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Precision {
            get {
                return ResourceManager.GetString("Precision", resourceCulture);
            }
        }

        /// <summary>
        ///   ADXパラメータ はローカライズされた文字列を検索します。
        /// </summary>
        internal static string PROPGRID_CATEGORY_ADXPRTS {
            get {
                return ResourceManager.GetString("PROPGRID_CATEGORY_ADXPRTS", resourceCulture);
            }
        }

        /// <summary>
        ///   Information はローカライズされた文字列を検索します。
        /// </summary>
        internal static string PROPGRID_CATEGORY_INFO {
            get {
                return ResourceManager.GetString("PROPGRID_CATEGORY_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   limit はローカライズされた文字列を検索します。
        /// </summary>
        internal static string PROPGRID_CATEGORY_LIMIT {
            get {
                return ResourceManager.GetString("PROPGRID_CATEGORY_LIMIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示設定 はローカライズされた文字列を検索します。
        /// </summary>
        internal static string PROPGRID_CATEGORY_MISC {
            get {
                return ResourceManager.GetString("PROPGRID_CATEGORY_MISC", resourceCulture);
            }
        }

        /// <summary>
        ///   あらかじめ用意した永続変数の計測有効を追加、削除しようとしています。不整合が「{91a8ef30-25 はローカライズされた文字列を検索します。
        /// </summary>
        internal static string QUESTION_CHANGE_PERSISTVALUE_ELEMENTS
        {
            get
            {
                return ResourceManager.GetString("QUESTION_CHANGE_PERSISTVALUE_ELEMENTS", resourceCulture);
            }
        }

        /// <summary>
        ///   項目を削除 はローカライズされた文字列を検索します。
        /// </summary>
        internal static string REMAP_CONTEXTMENU_DELETEITEM
        {
            get
            {
                return ResourceManager.GetString("REMAP_CONTEXTMENU_DELETEITEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目を {0} 個すべて削除 はローカライズされた文字列を検索します。
        /// </summary>
        internal static string REMAP_CONTEXTMENU_DELETEITEMS {
            get {
                return ResourceManager.GetString("REMAP_CONTEXTMENU_DELETEITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remote Index はローカライズされた文字列を検索します。
        /// </summary>
        internal static string RemoteIndex {
            get {
                return ResourceManager.GetString("RemoteIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   抽出ラベル はローカライズされた文字列を検索します。
        /// </summary>
        internal static string SigLabel {
            get {
                return ResourceManager.GetString("SigLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon SignalIcon {
            get {
                object obj = ResourceManager.GetObject("SignalIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon SysGetIcon {
            get {
                object obj = ResourceManager.GetObject("SysGetIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon SysSetICon {
            get {
                object obj = ResourceManager.GetObject("SysSetICon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   TestStand シーケンスファイル はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Term_File {
            get {
                return ResourceManager.GetString("Term_File", resourceCulture);
            }
        }
        
        internal static string TimeHistory {
            get {
                return ResourceManager.GetString("TimeHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Type はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Unit はローカライズされた文字列を検索します。
        /// </summary>
        internal static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
    }
}

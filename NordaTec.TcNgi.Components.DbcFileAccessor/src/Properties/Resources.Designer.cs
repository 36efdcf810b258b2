namespace NordaTec.TcNgi.Components.DbcFileAccessor.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NordaTec.TcNgi.Components.DbcFileAccessor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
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
        ///   値の範囲外の場合のエラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorDetectOutRange {
            get {
                return ResourceManager.GetString("txtErrorDetectOutRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの読み込みに失敗した場合のエラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorFailReadFile {
            get {
                return ResourceManager.GetString("txtErrorFailReadFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージバス速度設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidCycleTime {
            get {
                return ResourceManager.GetString("txtErrorInvalidCycleTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ送信間隔設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidCycleTimeDef {
            get {
                return ResourceManager.GetString("txtErrorInvalidCycleTimeDef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   柔軟なメッセージIDのフォーマットエラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidMessageFormat {
            get {
                return ResourceManager.GetString("txtErrorInvalidMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フレキシブルメッセージIDのIDの値が重複した場合.
        /// </summary>
        internal static string txtErrorInvalidMessageId {
            get {
                return ResourceManager.GetString("txtErrorInvalidMessageId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ長設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidMessageLength {
            get {
                return ResourceManager.GetString("txtErrorInvalidMessageLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号ビット長設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalBitLength {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalBitLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号の係数の形式設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalCoef {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalCoef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号デフォルト値の設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalDefaultValue {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalDefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号の柔軟なフォーマット設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalFormat {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   多重化エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalMultiplexer {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalMultiplexer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号レンジ設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalRange {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号の開始位置の設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalStartBit {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalStartBit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号テーブル設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalTable {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号の値の型設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalType {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   信号単位設定エラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidSignalUnit {
            get {
                return ResourceManager.GetString("txtErrorInvalidSignalUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Virtual Frame形式エラーメーセージを検索します。
        /// </summary>
        internal static string txtErrorInvalidVFrameFormat {
            get {
                return ResourceManager.GetString("txtErrorInvalidVFrameFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メッセージ定義が存在しない場合のエラーメッセージを検索します。
        /// </summary>
        internal static string txtErrorMessageIncomplete {
            get {
                return ResourceManager.GetString("txtErrorMessageIncomplete", resourceCulture);
            }
        }
    }
}

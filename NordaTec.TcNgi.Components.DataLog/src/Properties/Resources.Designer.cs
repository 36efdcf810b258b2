namespace NordaTec.TcNgi.Components.DataLog.Properties {
    /// <summary>
    ///   指定された型の、ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定し直すか、
    // または VS プロジェクトをリビルドしてください。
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NordaTec.TcNgi.Components.DataLog.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to ID、件数が上限に達しています。.
        /// </summary>
        internal static string IdCountUpperLimits {
            get {
                return ResourceManager.GetString("IdCountUpperLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to データの取得間隔が正しくありません。.
        /// </summary>
        internal static string IntervalIllegalSetting {
            get {
                return ResourceManager.GetString("IntervalIllegalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to カンマを含む文字列は出力できません 値:{0}.
        /// </summary>
        internal static string InvalidGetInfoOperation {
            get {
                return ResourceManager.GetString("InvalidGetInfoOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}関数を使用できません 状態:{1}.
        /// </summary>
        internal static string InvalidOperation {
            get {
                return ResourceManager.GetString("InvalidOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to APIの実行順序が不正です.
        /// </summary>
        internal static string InvalidRegisterOperation {
            get {
                return ResourceManager.GetString("InvalidRegisterOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to APIの実行順序が不正です.
        /// </summary>
        internal static string InvalidReleaseOperation {
            get {
                return ResourceManager.GetString("InvalidReleaseOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to APIの実行順序が不正です.
        /// </summary>
        internal static string InvalidResetOperation {
            get {
                return ResourceManager.GetString("InvalidResetOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to APIの実行順序が不正です.
        /// </summary>
        internal static string InvalidStartOperation {
            get {
                return ResourceManager.GetString("InvalidStartOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to APIの実行順序が不正です.
        /// </summary>
        internal static string InvalidStopOperation {
            get {
                return ResourceManager.GetString("InvalidStopOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 登録上限件数に達しています.
        /// </summary>
        internal static string ItemCountUpperLimits {
            get {
                return ResourceManager.GetString("ItemCountUpperLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログファイルの分割が失敗しました.
        /// </summary>
        internal static string LogDivisionIllegalSetting1 {
            get {
                return ResourceManager.GetString("LogDivisionIllegalSetting1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログファイルの分割を行うにはサフィックスを付加する必要があります.
        /// </summary>
        internal static string LogDivisionIllegalSetting2 {
            get {
                return ResourceManager.GetString("LogDivisionIllegalSetting2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログファイルが存在しません.
        /// </summary>
        internal static string LogFileFileNotExist {
            get {
                return ResourceManager.GetString("LogFileFileNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログファイルの格納先ディレクトリが存在しません.
        /// </summary>
        internal static string LogFileFolderNotExist {
            get {
                return ResourceManager.GetString("LogFileFolderNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログファイルの格納先ディレクトリは読み取り専用フォルダです.
        /// </summary>
        internal static string LogFileFolderReadOnly {
            get {
                return ResourceManager.GetString("LogFileFolderReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログデータがありません.
        /// </summary>
        internal static string NoDataAvailable {
            get {
                return ResourceManager.GetString("NoDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ターゲットが接続されていません.
        /// </summary>
        internal static string NotConnectTarget {
            get {
                return ResourceManager.GetString("NotConnectTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 不正な対象の登録はできません.
        /// </summary>
        internal static string NotRegisterInvalidItem {
            get {
                return ResourceManager.GetString("NotRegisterInvalidItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to サポートしていない機能です.
        /// </summary>
        internal static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to プリトリガの設定が正しくありません.
        /// </summary>
        internal static string PreTriggerIllegalSetting {
            get {
                return ResourceManager.GetString("PreTriggerIllegalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to プリトリガの個数が正しくありません.
        /// </summary>
        internal static string PreTriggerPointOutOfRange {
            get {
                return ResourceManager.GetString("PreTriggerPointOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to リピート回数の設定が正しくありません.
        /// </summary>
        internal static string RepeatCountIllegalSetting {
            get {
                return ResourceManager.GetString("RepeatCountIllegalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to リピート回数が正しくありません.
        /// </summary>
        internal static string RepeatCountOutOfRange {
            get {
                return ResourceManager.GetString("RepeatCountOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 記録開始設定:
        ///　:{0} 開始条件:{1} プリトリガ開始データ個数:{2} リピートキャプチャ個数:{3}
        ///記録終了設定:
        ///　:{4}  終了条件:{5} セーブパターン個数:{6}
        ///
        ///
        ///　データ記録設定
        ///記録情報:
        ///  登録個数:{7}
        ///  モード:{8}
        ///  ベースレート:{9}
        ///  時間:
        ///   インターバル時間:{10}
        ///  カウント:
        ///   インターバルカウント:{11}
        ///CSVログ設定:
        ///  ログ保存:{12}
        ///  保存先ファイル名:{13}
        ///  保存モード:{14}
        ///  上限数:{15}
        ///  自動分割サフィックス:{16}
        ///  詳細設定:
        ///   区切り文字:{17}
        ///   数値フォーマット:{18}
        ///   小数点以下桁数:{19}
        ///   指数表現桁数:{20}
        ///   ヘッダ:
        ///{21}
        ///MDFログ設定:
        ///  ログ保存:{22}
        ///  保存先ファイル名:{23}
        ///  保存モード:{24}
        ///  上限数:{25}
        ///  自動分割サフィックス:{26}
        ///ヘッダ:
        ///{27}.
        /// </summary>
        internal static string Resources_ja_JP {
            get {
                return ResourceManager.GetString("Resources_ja_JP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 記録開始設定:
        /// 開始条件:{0}
        /// プリトリガ開始データ個数:{1}
        /// リピートキャプチャ個数:{2}
        /// 
        /// 
        /// 記録終了設定:
        /// 終了条件:{3}
        /// セーブパターン個数:{4}
        /// 
        /// 
        /// データ記録設定
        /// ベースレート:{5}
        ///.
        /// </summary>
        internal static string Resources_ja_JP1 {
            get {
                return ResourceManager.GetString("Resources_ja_JP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ログのセーブモードの設定が正しくありません.
        /// </summary>
        internal static string SaveModeIllegalSetting {
            get {
                return ResourceManager.GetString("SaveModeIllegalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to セーブタイムの設定が正しくありません.
        /// </summary>
        internal static string SaveTimeIllegalSetting {
            get {
                return ResourceManager.GetString("SaveTimeIllegalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 記録開始トリガのデータが不正です.
        /// </summary>
        internal static string StartTriggerDataInValid {
            get {
                return ResourceManager.GetString("StartTriggerDataInValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 記録終了トリガのデータが不正です.
        /// </summary>
        internal static string StopTriggerDataInValid {
            get {
                return ResourceManager.GetString("StopTriggerDataInValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to タイムスタンプのリセットはサポートしていません.
        /// </summary>
        internal static string TSResetNotSupported {
            get {
                return ResourceManager.GetString("TSResetNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to アップデードカウントの設定が正しくありません.
        /// </summary>
        internal static string UpdateCountOutOfRange {
            get {
                return ResourceManager.GetString("UpdateCountOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to アップデュートタイムの設定が正しくありません.
        /// </summary>
        internal static string UpdateTimeIllegalSetting {
            get {
                return ResourceManager.GetString("UpdateTimeIllegalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to アップデートカウントが正しくありません.
        /// </summary>
        internal static string UpdateTimeOutOfRange {
            get {
                return ResourceManager.GetString("UpdateTimeOutOfRange", resourceCulture);
            }
        }
    }
}

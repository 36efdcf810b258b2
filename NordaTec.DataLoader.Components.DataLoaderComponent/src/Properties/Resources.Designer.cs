namespace NordaTec.DataLoader.Components.DataLoaderComponent.Properties
{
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
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NordaTec.DataLoader.Components.DataLoaderComponent.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   (&apos;バッファが空になることがあります。バッファサイズを大きくしてください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextBufferEmpty
        {
            get
            {
                return ResourceManager.GetString("TextBufferEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;バッファサイズは{0}の倍数でなければなりません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextBuffSizeShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextBuffSizeShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;分割形式では最大ファイルサイズは1GB以下にしてください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextCannotUseMultiFileFormat {
            get {
                return ResourceManager.GetString("TextCannotUseMultiFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;行数{0}の倍数の必要があります。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextColXNumShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextColXNumShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;列数は{0}の倍数にしてください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextColYNumShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextColYNumShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ﾒｲﾝｻｲｸﾙ～送信周期の片方は送信周期の整数倍にしてください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextDataSendPeriodShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextDataSendPeriodShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;メモリ領域を確保できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailAllocateMemory
        {
            get
            {
                return ResourceManager.GetString("TextFailAllocateMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;ターゲットに接続できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailConnectTarget
        {
            get
            {
                return ResourceManager.GetString("TextFailConnectTarget", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;設定ファイル情報を取得できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailGetChecksum
        {
            get
            {
                return ResourceManager.GetString("TextFailGetChecksum", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;クライアントIDを取得できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailGetClientId
        {
            get
            {
                return ResourceManager.GetString("TextFailGetClientId", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;IDが正常に取得できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailGetId
        {
            get
            {
                return ResourceManager.GetString("TextFailGetId", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;パターンファイル（mat）を開けませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailOpenMat
        {
            get
            {
                return ResourceManager.GetString("TextFailOpenMat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;パターンファイル（mdf）を開けませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailOpenMdf
        {
            get
            {
                return ResourceManager.GetString("TextFailOpenMdf", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;パターンデータを再生できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailPlayPatternData
        {
            get
            {
                return ResourceManager.GetString("TextFailPlayPatternData", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ファイルの読み込みに失敗しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailReadFile
        {
            get
            {
                return ResourceManager.GetString("TextFailReadFile", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;チャンネルマップの登録に失敗しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailRegisterChannelMap
        {
            get
            {
                return ResourceManager.GetString("TextFailRegisterChannelMap", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;データ出力ができませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailRegisterDataFile
        {
            get
            {
                return ResourceManager.GetString("TextFailRegisterDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;オフセットの登録に失敗しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailRegisterGainOffset
        {
            get
            {
                return ResourceManager.GetString("TextFailRegisterGainOffset", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;クライアントの優先度を設定できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailSetClientPriority
        {
            get
            {
                return ResourceManager.GetString("TextFailSetClientPriority", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;読み出しの停止に失敗しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailSetStopRead
        {
            get
            {
                return ResourceManager.GetString("TextFailSetStopRead", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;トリガの設定に失敗しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailSetTrigger
        {
            get
            {
                return ResourceManager.GetString("TextFailSetTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;再生を開始できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailStartPlay
        {
            get
            {
                return ResourceManager.GetString("TextFailStartPlay", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ターゲットとの通信を開始できませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFailStartTransfer
        {
            get
            {
                return ResourceManager.GetString("TextFailStartTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;ファイル形式が対応してません。対応しているファイル形式は以下になります。
        ///
        ///以下の拡張子であっても対応してないファイル形式の場合はこの警告が表示されます。
        ///
        ///■入力ファイル形式
        ///[mat]
        ///　・Ver7.3形式のmatファイル
        ///[mdf]
        ///　・イベント形式のfileを変換したもの。
        ///　(Unitaからのエクスポートでは&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFileFormatNotSupport
        {
            get
            {
                return ResourceManager.GetString("TextFileFormatNotSupport", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;対応してないファイル形式です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFileFormatNotSupportShort
        {
            get
            {
                return ResourceManager.GetString("TextFileFormatNotSupportShort", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ファイルが存在しません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextFileNotExist
        {
            get
            {
                return ResourceManager.GetString("TextFileNotExist", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ファイル情報が存在しません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInfoFileNotExist
        {
            get
            {
                return ResourceManager.GetString("TextInfoFileNotExist", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;入力値がレンジ外です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInputValueOutOfRange
        {
            get
            {
                return ResourceManager.GetString("TextInputValueOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;データインデックスが不正です。該当テストシーケンスで計測を実施してください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidDataIndex
        {
            get
            {
                return ResourceManager.GetString("TextInvalidDataIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ファイル形式が不正です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidFileFormat
        {
            get
            {
                return ResourceManager.GetString("TextInvalidFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;ゲイン計算式が不正です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidGainFormula
        {
            get
            {
                return ResourceManager.GetString("TextInvalidGainFormula", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ゲイン、オフセットの要素数が不正です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidGainOffset
        {
            get
            {
                return ResourceManager.GetString("TextInvalidGainOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;IPアドレスが不正です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidIPAddress
        {
            get
            {
                return ResourceManager.GetString("TextInvalidIPAddress", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;オフセット計算式が不正です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidOffsetFormula
        {
            get
            {
                return ResourceManager.GetString("TextInvalidOffsetFormula", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;転送インデックスが不正です。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextInvalidTrIndex
        {
            get
            {
                return ResourceManager.GetString("TextInvalidTrIndex", resourceCulture);
            }
        }


        /// <summary>
        ///   (&apos;行数とチャンネル数は一致している必要があります。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextMatchNumColYNumCh
        {
            get
            {
                return ResourceManager.GetString("TextMatchNumColYNumCh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;パターンファイルがみつかりませんでした。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextNotExistPatternFile
        {
            get
            {
                return ResourceManager.GetString("TextNotExistPatternFile", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;チャンネル数は{0}の倍数でなければなりません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextNumChShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextNumChShouldBe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;列数は{0}の倍数でなければなりません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextNumColYShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextNumColYShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;パターンファイル（.mf4/.mat）は{0}個でなければなりません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextNumPatternFileShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextNumPatternFileShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;開始トリガは最大{0}個まで登録してください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextNumStartTrigShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextNumStartTrigShouldBe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;停止トリガは最大{0}個まで登録してください。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextNumStopTrigShouldBe
        {
            get
            {
                return ResourceManager.GetString("TextNumStopTrigShouldBe", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;バッファの半分が空になりました。処理が遅れ始めています。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextOverHalfBufferEmpty
        {
            get
            {
                return ResourceManager.GetString("TextOverHalfBufferEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;転送インデックスに重複があります。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextOverlapTrIndex
        {
            get
            {
                return ResourceManager.GetString("TextOverlapTrIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;開始トリガに失敗しました。タイムアウトが発生しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextStartTrigTimeout
        {
            get
            {
                return ResourceManager.GetString("TextStartTrigTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;停止トリガに失敗しました。タイムアウトが発生しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextStopTrigTimeout
        {
            get
            {
                return ResourceManager.GetString("TextStopTrigTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;不明なエラーが発生しました。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextUndefineError
        {
            get
            {
                return ResourceManager.GetString("TextUndefineError", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;Matファイルの変数タイプが対応していないため読み出しエラー。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextUnsupportDataType
        {
            get
            {
                return ResourceManager.GetString("TextUnsupportDataType", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;ターゲットAPシリーズがシリアル番号を差し替えています。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextUnsupportTargetVersion
        {
            get
            {
                return ResourceManager.GetString("TextUnsupportTargetVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;並び替えしていないMDF3ではご利用いただけません。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextUnsupportUnsortMdf
        {
            get
            {
                return ResourceManager.GetString("TextUnsupportUnsortMdf", resourceCulture);
            }
        }

        /// <summary>
        ///   (&apos;Matファイルの変数形式が対応していないため読み出しエラー。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextUnsupportVariableType
        {
            get
            {
                return ResourceManager.GetString("TextUnsupportVariableType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (&apos;サポートバージョン2からは{0}形式のみに対応しております。&apos; に類似しているローカライズされた文字列を検索します)
        /// </summary>
        internal static string TextUnsupportVersionMdf
        {
            get
            {
                return ResourceManager.GetString("TextUnsupportVersionMdf", resourceCulture);
            }
        }
    }
}

/*
 * Process-wide settings exposed as static members. Four writable strings (solution path,
 * executable output folder, log folder and edit mode) live in static fields; a set of feature
 * switches have getters that return fixed values; the remaining values are derived from these or
 * from the assembly. SolutionName is computed from SolutionPath on each read, VSATestingMode
 * compares the stored edit mode with the single recognised mode name, and ValidateEditMode accepts
 * that name or an empty one. MessageBoxTitle reads the AssemblyTitle attribute declared at the top
 * of the file through reflection, so that attribute's text is the title returned.
 */
using System;
using System.IO;
using System.Reflection;

using TorveVia.Interface;

// the title of the message boxes (Configuration.MessageBoxTitle)
[assembly: AssemblyTitle("TorveVia.ADXProject")]

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Has no instance state; every member is static, so all callers in the process share one set
    /// of values.
    /// </summary>
    internal class Configuration
    {

        #region Constructor

        public Configuration()
        {   
        }

        #endregion

        #region Property

        /// <summary>
        /// CADX共通化を使用するかどうか
        /// </summary>
        public static bool SupportCADX
        {
            // Fixed to true; there is no setter to switch CADX support off.
            get { return true; }
        }

        /// <summary>
        /// ソリューションフォルダパス(末尾の\は含まない)
        /// </summary>
        public static string SolutionPath
        {
            get
            {
                return _SolutionPath;
            }
            set
            {
                _SolutionPath = value;
            }
        }

        /// <summary>
        /// ソリューションファイル名
        /// </summary>
        public static string SolutionName
        {
            get
            {
                // Path.GetFileName returns the last path segment, so D:\Work\Proj gives Proj; this
                // relies on SolutionPath having no trailing separator, because a trailing
                // backslash yields an empty string.
                return Path.GetFileName(Configuration.SolutionPath);
            }
        }

        /// <summary>
        /// 実行ファイル出力先
        /// </summary>
        public static string ExecuteDir
        {
            get
            {
                return _ExecuteDir;
            }
            set
            {
                _ExecuteDir = value;
            }
        }

        /// <summary>
        /// 診断バッチログ出力先
        /// </summary>
        public static string LogsDir
        {
            get
            {
                return _LogsDir;
            }
            set
            {
                _LogsDir = value;
            }
        }

        /// <summary>
        /// 編集モード
        /// </summary>
        public static string EditMode
        {
            get
            {
                return _EditMode;
            }
            set
            {
                _EditMode = value;
            }
        }

        /// <summary>
        /// The only non-empty edit mode that ValidateEditMode accepts, and the value VSATestingMode
        /// compares against.
        /// </summary>
        private const string K_EDITMODE_VSATESTING = "VSATesting";

        /// <summary>
        /// サンプリング周期を共通化するかどうか
        /// </summary>
        /// <remarks>
        /// 繰り返しコード数i8、計測変数共通のサンプリング周期を有効にしている場合に、
        /// プロジェクト中のサブシステム設定から読み込む必要があるので追加
        /// </remarks>
        public static bool IsCommonSamplingInterval
        {
            get
            {
                // This and the other IsCommon switches below always return false, so anything
                // gated on them stays off.
                return false;

            }
        }

        /// <summary>
        /// サンプリング間引き数を共通化するかどうか
        /// </summary>
        public static bool IsCommonSamplingDecimationCount
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// オーバラン時のエラー処理方法を共通化するかどうか
        /// </summary>
        /// <remarks>REV17対応</remarks>
        public static bool IsCommonOverrunErrorProcessType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// バッファオーバーラン時のエラー処理方法を共通化するかどうか
        /// </summary>
        /// <remarks>REV17対応</remarks>
        public static bool IsCommonBufferOverrunErrorProcessType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ログを取るデータ間引き数を共通化するかどうか
        /// </summary>
        /// <remarks>REV17対応</remarks>
        public static bool IsCommonTHDataDecimation
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ログを取るモニタの更新周期を共通化するかどうか
        /// </summary>
        /// <remarks>REV17対応</remarks>
        public static bool IsCommonTHMonitorInterval
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// MATLAB2017のStepStart関連、トリガ条件を共通化するかどうか
        /// </summary>
        /// <remarks>REV17対応</remarks>
        public static bool IsCommonStepStartEventType
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// サブシステム名に禁止文字が含まれているかどうか
        /// </summary>
        /// <remarks>
        /// C文字列中に半角記号(/,|,+)が入ってはならない(エラー:283)
        /// </remarks>
        public static string[] ProhibitCharForSubsystemName
        {
            get
            {
                // A new array is built on each read, so a caller that changes its copy does not
                // alter the list other callers see.
                return new string[] { "/", "|", "+" };
            }
        }

        /// <summary>
        /// 唯一のメッセージボックスタイトル
        /// </summary>
        public static string MessageBoxTitle
        {
            get
            {
                // Empty when the AssemblyTitle attribute is missing.
                return AssemblyTitle;
            }
        }

        public static bool SilentMode
        {
            get
            {
                // Constant false, as is UpdateModelWithoutMessage below.
                return false;
            }
        }

        public static bool UpdateModelWithoutMessage
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 壊れているリンク先参照を表示するかどうか
        /// </summary>
        public static bool DetectBrokenLink
        {
            get
            {
                // Constant true, unlike most of the switches in this class.
                return true;
            }
        }

        /// <summary>
        /// 調整用変数(リビジョン15311_PCF向け)：調整用変数存在チェック対象デフォルト値を設定チェック対象から外すかどうか
        /// </summary>
        public static bool IgnoreDefaultValue
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 調整用変数(リビジョン15311_PCF向け)：調整用変数存在チェック対象で指定した値があれば指定値で検索するかどうか
        /// </summary>
        public static bool AdoptSpecifiedValue
        {
            get
            {
                return false;
            } 
        }


        /// <summary>
        /// ビルドタイプ名の取得
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                // Reads the assembly-level attribute through reflection on every call; a missing
                // attribute yields null, which is handled next.
                AssemblyTitleAttribute titleAttribute = Attribute.GetCustomAttribute( Assembly.GetExecutingAssembly(), typeof( AssemblyTitleAttribute ) ) as AssemblyTitleAttribute;
                if (null == titleAttribute) return string.Empty;
                return titleAttribute.Title;
            }
        }

        /// <summary>
        /// VSAテストモードで動作しているかどうか
        /// </summary>
        /// <remarks>
        /// VSAテストモードでは生成説明書を更新しない
        /// </remarks>
        public static bool VSATestingMode
        {
            get
            {
                // An exact, case-sensitive comparison, so the empty default gives false.
                return _EditMode == K_EDITMODE_VSATESTING;
            }
        }

        /// <summary>
        /// 編集モードの有効性をチェックする
        /// </summary>
        public static bool ValidateEditMode(string editMode)
        {
            // 常時有効
            // 必要があればIsCADXModel()で判定すること
            // ----------------------------------------
            if (string.IsNullOrEmpty(editMode))
            {
                // Null and empty both count as the default mode and are valid.
                return true;
            }

            if (editMode == K_EDITMODE_VSATESTING)
            {
                // VSAでのみ使用する
                return true;
            }

            // Any other string is rejected, including the VSATesting name written with different
            // casing.
            return false;
        }

        #endregion

        #region private

        /// <summary>
        /// The static fields start empty, so until a setter runs the paths are empty strings and
        /// SolutionName is empty as well.
        /// </summary>
        private static string _SolutionPath = string.Empty;	//ソリューションフォルダパス
        private static string _ExecuteDir = string.Empty;	//実行ファイル出力フォルダ
        private static string _LogsDir = string.Empty;       //ログ出力フォルダ
        private static string _EditMode = string.Empty;      //編集モード

        #endregion        
    }
}

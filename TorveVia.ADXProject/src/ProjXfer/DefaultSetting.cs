/*
 * Supplies fixed defaults for converting selected variables: parameters, signals and 2D signals
 * all start disabled, and none of these values can be changed at run time.
 */
using TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// 選択変数の変換時のデフォルト設定
    /// </summary>
    internal class DefaultSetting
    {
        /// <summary>パラメータをデフォルトで有効かどうか</summary>
        public static bool ParameterEnabled
        {
            get { return false; }
        }

        /// <summary>信号をデフォルトで有効かどうか</summary>
        public static bool SignalEnabled
        {
            get { return false; }
        }

        /// <summary>2D信号をデフォルトで有効かどうか</summary>
        public static bool SignalEnabled2D
        {
            get { return false; }
        }
    }
}

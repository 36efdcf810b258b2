/*
 * Pairs a SettingInfo with a count. The constructor stores the given info as is, and
 * ReferenceCount stays 0 until it is set.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;

namespace Model
{
    /// <summary>
    /// モニターが値を取得する際に使われるSettingInfoと、値を出力する属性を併わせて持つクラスです。
    /// </summary>
    public class MonitorInfo
    {
        public MonitorInfo(SettingInfo info)
        {
            SettingInfo = info;
        }

        public SettingInfo SettingInfo { get; set; }

        /// <summary>
        /// オプションのToolStripにアイテムが何個あるか格納するためのフィールド
        /// </summary>
        public int ReferenceCount { get; set; }
    }
}

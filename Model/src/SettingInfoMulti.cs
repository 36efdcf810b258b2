/*
 * Marks ChannelName ReadOnly(true), so a property grid shows it but does not allow editing. Code
 * can still assign it through the setter, which forwards to SettingInfoProp.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;
using System.ComponentModel;

namespace Model
{
    /// <summary>
    /// マルチマッピング専用のSettingInfoです。
    /// 
    /// 下記のプロパティを読み取り専用にしています。
    ///     ChannelName
    /// </summary>
    public class SettingInfoMulti : SettingInfoProp
    {
        public SettingInfoMulti() : base() { }
        public SettingInfoMulti(SettingInfo info) : base(info) { }

        /// <summary>
        /// チャネル名を設定します。
        /// </summary>
        [ReadOnly(true)]
        public override string ChannelName {
            get => base.ChannelName;
            set => base.ChannelName = value;
        }

    }
}

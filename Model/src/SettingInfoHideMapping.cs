/*
 * Extends SettingInfoString and overrides six identity-related properties only to add
 * Browsable(false), so property grids built on TypeDescriptor leave them out. Each getter and
 * setter forwards to the base class. The four constructors pass their argument to the matching
 * base constructor.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;
using System.ComponentModel;

namespace Model
{
    /// <summary>
    /// StringParam系マッピングが可能だが、一部のプロパティを非表示にしたいときに使用します。
    /// </summary>
    public class SettingInfoHideMapping : SettingInfoString
    {
        public SettingInfoHideMapping() : base() { }
        public SettingInfoHideMapping(Map map) : base(map) { }
        public SettingInfoHideMapping(MapInfo map) : base(map) { }
        public SettingInfoHideMapping(SettingInfo info) : base(info) { }

        /// <summary>
        /// チャネル名を設定します。
        /// </summary>
        [Browsable(false)]
        public override string ChannelName
        {
            get => base.ChannelName;
            // Forwarding both accessors means the override changes only how a grid sees the
            // property; reads and writes behave as in the base class.
            set => base.ChannelName = value;
        }

        /// <summary>
        /// カスタム名を設定します。
        /// </summary>
        [Browsable(false)]
        public override string CustomerName
        {
            get => base.CustomerName;
            set => base.CustomerName = value;
        }

        /// <summary>
        /// Hidden the same way as its neighbours, although it carries no summary.
        /// </summary>
        [Browsable(false)]
        public override ChannelTypeEnum ChannelType
        {
            get => base.ChannelType;
            set => base.ChannelType = value;
        }

        /// <summary>
        /// ユーザー指定の別名を設定します。
        /// </summary>
        [Browsable(false)]
        public override string Alias
        {
            get => base.Alias;
            // Code can still read and assign Alias directly; only grid display is affected.
            set => base.Alias = value;
        }

        /// <summary>
        /// 説明文を設定します。
        /// </summary>
        [Browsable(false)]
        public override string Description
        {
            get => base.Description;
            set => base.Description = value;
        }

        /// <summary>
        /// シグナル単位を設定します。
        /// </summary>
        [Browsable(false)]
        public override string Unit
        {
            get => base.Unit;
            set => base.Unit = value;
        }

    }
}

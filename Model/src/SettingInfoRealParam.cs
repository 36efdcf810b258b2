/*
 * Extends SettingInfoReal and hides the four limit and warning action strings and TimeHistory from
 * property grids by overriding them with Browsable(false). Get and set forward to the base class.
 * The limit and warning values themselves are not overridden here and keep whatever visibility
 * SettingInfoReal gives them. The four constructors forward to matching base constructors.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;
using System.ComponentModel;

namespace Model
{
    /// <summary>
    /// RealParamとしてマッピングが可能なSettingInfoです。
    /// </summary>
    public class SettingInfoRealParam : SettingInfoReal
    {
        public SettingInfoRealParam() : base() { }
        public SettingInfoRealParam(Map map) : base(map) { }
        public SettingInfoRealParam(MapInfo map) : base(map) { }
        public SettingInfoRealParam(SettingInfo info) : base(info) { }

        /// <summary>
        /// 高上限値のアクションを設定します。
        /// </summary>
        [Browsable(false)]
        public override string HighLimitAction
        {
            get => base.HighLimitAction;
            // Only the grid display changes; the stored action string is still read and written
            // through the base.
            set => base.HighLimitAction = value;
        }

        /// <summary>
        /// 高警告値のアクションを設定します。
        /// </summary>
        [Browsable(false)]
        public override string HighWarningAction
        {
            get => base.HighWarningAction;
            set => base.HighWarningAction = value;
        }

        /// <summary>
        /// 低警告値のアクションを設定します。
        /// </summary>
        [Browsable(false)]
        public override string LowWarningAction
        {
            get => base.LowWarningAction;
            set => base.LowWarningAction = value;
        }

        /// <summary>
        /// 低下限値のアクションを設定します。
        /// </summary>
        [Browsable(false)]
        public override string LowLimitAction
        {
            get => base.LowLimitAction;
            set => base.LowLimitAction = value;
        }

        /// <summary>
        /// 時間履歴の有無を設定します。
        /// </summary>
        [Browsable(false)]
        public override bool TimeHistory
        {
            // Hiding TimeHistory affects display only; the flag is still read and written through
            // the base.
            get => base.TimeHistory;
            set => base.TimeHistory = value;
        }

    }
}

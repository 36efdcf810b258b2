/*
 * Extends SettingInfoProp and hides several properties from property grids: precision, the EU
 * range, the limit check flag, the four limit and warning values with their actions, and
 * TimeHistory. Each override adds Browsable(false) and forwards get and set to the base class.
 * Stored values and base behaviour are unchanged; only TypeDescriptor-based views skip these
 * properties. SettingInfoHideMapping builds on this class to hide the identity properties as well.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;
using System.ComponentModel;

namespace Model
{
    /// <summary>
    /// StringParamのマッピングが可能なSettingInfoです。
    /// </summary>
    public class SettingInfoString : SettingInfoProp
    {
        public SettingInfoString() : base() { }
        public SettingInfoString(Map map) : base(map) { }
        public SettingInfoString(MapInfo map) : base(map) { }
        /// <summary>
        /// Each constructor passes its argument unchanged to the matching SettingInfoProp
        /// constructor, so these objects are built exactly as the base builds them.
        /// </summary>
        public SettingInfoString(SettingInfo info) : base(info) { }

        /// <summary>
        /// 表示精度を設定します。
        /// </summary>
        [Browsable(false)]
        public override int Precision
        {
            // Code that reads Precision directly still gets the base value even though the grid no
            // longer shows it.
            get => base.Precision;
            set => base.Precision = value;
        }

        /// <summary>
        /// EU下限を設定します。
        /// </summary>
        [Browsable(false)]
        public override double LowEU
        {
            get => base.LowEU;
            set => base.LowEU = value;
        }

        /// <summary>
        /// EU上限を設定します。
        /// </summary>
        [Browsable(false)]
        public override double HighEU
        {
            get => base.HighEU;
            set => base.HighEU = value;
        }

        /// <summary>
        /// 上限値のチェックの有無を設定します。
        /// </summary>
        [Browsable(false)]
        public override bool LimitActive
        {
            // Because this flag is hidden together with the limit values and actions below, the
            // grid offers no way to change limit checking here; code can still set it.
            get => base.LimitActive;
            set => base.LimitActive = value;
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
        /// 低警告値のアクションを設定します。
        /// </summary>
        [Browsable(false)]
        public override string LowWarningAction
        {
            get => base.LowWarningAction;
            set => base.LowWarningAction = value;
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
        /// 高上限値のアクションを設定します。
        /// </summary>
        [Browsable(false)]
        public override string HighLimitAction
        {
            get => base.HighLimitAction;
            set => base.HighLimitAction = value;
        }

        /// <summary>
        /// 低上限値を設定します。
        /// </summary>
        [Browsable(false)]
        public override double LowLimit
        {
            // The four limit and warning values are hidden as a group with their actions, so none
            // of the threshold settings appear for this type.
            get => base.LowLimit;
            set => base.LowLimit = value;
        }

        /// <summary>
        /// 低警告値を設定します。
        /// </summary>
        [Browsable(false)]
        public override double LowWarning
        {
            get => base.LowWarning;
            set => base.LowWarning = value;
        }

        /// <summary>
        /// 高警告値を設定します。
        /// </summary>
        [Browsable(false)]
        public override double HighWarning
        {
            get => base.HighWarning;
            set => base.HighWarning = value;
        }

        /// <summary>
        /// 高上限値を設定します。
        /// </summary>
        [Browsable(false)]
        public override double HighLimit
        {
            get => base.HighLimit;
            set => base.HighLimit = value;
        }

        /// <summary>
        /// 時間履歴の有無を設定します。
        /// </summary>
        [Browsable(false)]
        public override bool TimeHistory
        {
            // As with the other overrides, hiding TimeHistory affects display only; the stored
            // flag is still read and written through the base.
            get => base.TimeHistory;
            set => base.TimeHistory = value;
        }
    }
}

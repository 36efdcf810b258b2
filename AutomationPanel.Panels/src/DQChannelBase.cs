using System.ComponentModel;

using Console.Shared;

namespace Console
{
    /// <summary>
    /// Common contract for a data-quality channel shown on the automation panel; live and recorded
    /// channels fill the same display properties.
    /// </summary>
    abstract class DQChannelBase
    {
        /// <summary>
        /// Display text for each state comes from the localized description attributes through this
        /// converter.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum DQ_STATE
        {
            /// <summary>
            /// INACTIVE is -1 so it sits apart from BAD = 0 and GOOD = 1.
            /// </summary>
            [DescriptionLocalized(typeof(PanelsResources), "DQ_STATUS_INACTIVE")]
            INACTIVE = -1,

            [DescriptionLocalized(typeof(PanelsResources), "DQ_STATUS_BAD")]
            BAD = 0,

            [DescriptionLocalized(typeof(PanelsResources), "DQ_STATUS_GOOD")]
            GOOD
        }

        /// <summary>
        /// Base class initialization
        /// </summary>
        /// <returns>true if initialization is successful, false otherwise</returns>
        internal abstract bool Init(string sChannelName, bool HasChannels);

        /// <summary>
        /// Updates data.
        /// </summary>
        /// <returns>true if the update is successful, false otherwise</returns>
        internal abstract bool Update();

        public enum DQ_TYPE
        {
            BELOW,
            ABOVE,
            BETWEEN,
            TOLERANCE_PCT,
            TOLERANCE,
            FORMULA_TRUE,
        };

        /// <summary>
        /// Key used to look the channel up; DisplayName is what the panel shows.
        /// </summary>
        internal abstract string Name
        {
            get;
        }

        /// <summary>
        /// When false, recorded channels show no current value and derive status from the violation
        /// count.
        /// </summary>
        internal bool _HasChannels;

        public abstract string DisplayName
        {
            get;
        }

        /// <summary>
        /// "Current"
        /// </summary>
        public abstract string CurrentValueF
        {
            get;
        }

        public abstract string NominalValue
        {
            get;
        }

        public abstract string Units
        {
            get;
        }

        public abstract string DQLowF
        {
            get;
        }

        public abstract string DQHighF
        {
            get;
        }

        public abstract DQ_STATE DQStatus
        {
            get;
        }

        /// <summary>
        /// "DQStatus"
        /// </summary>
        public abstract string DQStatusF
        {
            get;
        }

        /// <summary>
        /// 'has' to be populated for automation panel
        /// </summary>
        public virtual int PreviousCount
        {
            get { return 0; }
        }

        /// <summary>
        /// 'has' to be populated for automation panel
        /// </summary>
        public abstract string PreviousValueF
        {
            get;
        }

        /// <summary>
        /// 'has' to be populated for automation panel
        /// </summary>
        public abstract string PreviousDQLowF
        {
            get;
        }

        /// <summary>
        /// 'has' to be populated for automation panel
        /// </summary>
        public abstract string PreviousDQHighF
        {
            get;
        }

        /// <summary>
        /// 'has to be populated for automation panel
        /// </summary>
        public virtual DQ_STATE PreviousState
        {
            get { return DQ_STATE.INACTIVE; }
        }

        internal abstract RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem { get; set; }
        internal abstract RealtimeValue.LABEL_FIELD_TYPE LabelField { get; set; }
    }
}

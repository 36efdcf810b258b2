/*
 * Wraps one live RealtimeValue channel and serves its value, units, label and DQ limits straight
 * from it, so Init must succeed before any getter is used. Init also looks up an optional nominal
 * channel and keeps an RDB handle to it; Update refreshes the channel, then reads the nominal into
 * a double that NominalValue converts to the channel's units. Status comes from the channel's
 * DQ_STATUS bit field, and no history is kept.
 */
using System.Text;

using Console.Shared;

namespace Console
{
    class DQChannelLive : DQChannelBase
    {
        /// <summary>
        /// -1 means no nominal channel was found, which Update checks before reading.
        /// </summary>
        private int _hdNominalValue = -1;

        #region Private Data

        RealtimeValue _rvChannel;
        double _NominalValue;
        #endregion
        /// <summary>
        /// GetDQState uses these values as bit positions, not masks.
        /// </summary>
        private enum DQ_FLAGS
        {
            BAD = 0,
            ACTIVE = 0x0001
        };
        internal override string Name
        {
            get { return _rvChannel.GetName(); }
        }

        public override string DisplayName
        {
            get { return _rvChannel.Label; }
        }

        public override string CurrentValueF
        {
            get { return _rvChannel.Value; }
        }

        public override string Units
        {
            get { return _rvChannel.Units; }
        }

        public override string DQHighF
        {
            get 
            {
                double val = _rvChannel.GetDisplayValue(RealtimeValue.RTField.DQ_HIGH);
                return _rvChannel.FormatValue(val); 
            }
        }

        public override string DQLowF
        {
            get
            {
                double val = _rvChannel.GetDisplayValue(RealtimeValue.RTField.DQ_LOW);
                return _rvChannel.FormatValue(val);
            }
        }

        public override string NominalValue
        {
            get
            {
                // _NominalValue stays 0 until Update first reads it, and is converted into the
                // channel's current unit system before formatting.
                double val = _rvChannel.UnitsConvert(_NominalValue);
                return _rvChannel.FormatValue(val); 
            }
         }

        /// <summary>
        /// Live channels keep no history; PreviousCount and PreviousState fall back to the base
        /// defaults of 0 and INACTIVE.
        /// </summary>
        public override string PreviousValueF
        {
            get { return "N/A"; }
        }

        public override string PreviousDQHighF
        {
            get { return "N/A"; }
        }

        public override string PreviousDQLowF
        {
            get { return "N/A"; }
        }

        internal static DQ_STATE GetDQState(short siState)
        {
            DQ_STATE nDQ_State = DQ_STATE.INACTIVE;
            // ACTIVE is bit 1 and BAD is bit 0: a state of 3 gives BAD, 2 gives GOOD, and 1 or 0
            // gives INACTIVE.
            if((siState & (1 << (int)DQ_FLAGS.ACTIVE)) != 0)
            {
                nDQ_State = ((siState & (1 << (int)DQ_FLAGS.BAD)) != 0 ? DQ_STATE.BAD : DQ_STATE.GOOD);
            }
            return nDQ_State;
        }
        public override DQ_STATE DQStatus
        {
            get 
            {
                short siState = 0;
                // siState starts at 0, so if the call leaves it unchanged the result is INACTIVE.
                _rvChannel.GetFieldValue(RealtimeValue.RTField.DQ_STATUS, ref siState);
                return GetDQState(siState);
            }
        }

        public override string DQStatusF
        {
            get 
            {
                EnumDescriptionConverter cons = new EnumDescriptionConverter(typeof(DQ_STATE));
                return cons.ConvertToString(DQStatus);
            }
        }

        #region Initialize
        internal override bool Init(string sChannelName, bool HasChannels)
        {
            _HasChannels = HasChannels;

            short siVarSize = 0;
            _rvChannel = RealtimeValue.Create(sChannelName);
            // A channel that cannot be created makes Init fail before the nominal lookup.
            if(_rvChannel == null)
            {
                return false;
            }

            //Put Nominal from rdb channel here
            StringBuilder sbNomChannel = new StringBuilder(RDB.MaxStrLength);
            // The nominal handle is only taken when the channel names a nominal channel; otherwise
            // it stays -1.
            if(RDB.RDBGetHandleRead(_rvChannel.GetName(), "Nominal Channel", sbNomChannel) == (short)Shared.RDB.FUNC_SUCCESS)
            {
                string sNomName = sbNomChannel.ToString();
                RDB.RDBGetHandle(sNomName, "dEU", ref siVarSize, ref _hdNominalValue);
            }
            return _rvChannel != null;
        }
        #endregion Initialize

        #region Update
        internal override bool Update()
        {
            short siRlen = 0;
            short siErr = 0;
 
            // The channel is refreshed first, so a failed nominal read still leaves fresh channel
            // data but makes Update return false.
            _rvChannel.OnUpdateData();

            if(-1 != _hdNominalValue)
            {
                siErr += RDB.RDBRead(_hdNominalValue, ref _NominalValue, ref siRlen, 1 * sizeof(double));
                if(siErr != 0)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion Update

        #region Additional Members

        /// <summary>
        /// Unit system and label choice are stored on the wrapped channel rather than here.
        /// </summary>
        internal override RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return _rvChannel.UnitSystem; }
            set { _rvChannel.UnitSystem = value; }
        }

        internal override RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _rvChannel.LabelField; }
            set { _rvChannel.LabelField = value; }
        }

        #endregion Additional Members
    }
}

/*
 * Holds one data-quality channel whose current value and DQ limits arrive as strings through
 * SetValues instead of being read live, and keeps a history of earlier value and limit triples for
 * the automation panel. Init names the channel and may bind a nominal-value RealtimeValue, which
 * Update then refreshes. Each SetValues call archives the previous triple, parses the new one, and
 * counts a violation when it evaluates BAD. The Previous* getters read the history entry selected
 * by PreviousIndex, while DQStatusF reports either the current comparison or, without channels,
 * whether any violation was ever counted.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using Console.Shared;

namespace Console
{
    class DQChannelFile : DQChannelBase
    {
        internal override string Name
        {
            get { return _Name; }
        }

        internal string sAlias;
        internal string sModName;
        internal string sCustName;
        internal string sUnits;
        internal bool _HasChannels;

        RealtimeValue _rvNominal;

        /// <summary>
        /// Parsed copies of the current value and limits that DQStatus compares; a failed parse
        /// leaves 0 here while the matching string keeps the raw text.
        /// </summary>
        internal double _dCurrent = 0;
        internal string _sDQLow;
        internal double _dDQLow = 0;
        internal string _sDQHigh;
        internal double _dDQHigh = 0;
        /// <summary>
        /// Counts SetValues calls that ended BAD; Init zeroes it but Reset does not.
        /// </summary>
        internal int _iNumViolations = 0;

        internal int idxCurrentValue = -1;
        internal int idxDQHigh = -1;
        internal int idxDQLow = -1;
        internal int idxDQStatus = -1;

        /// <summary>
        /// Index into the three history lists shared by every Previous* getter; any value outside
        /// 0..Count-1 makes them report N/A or INACTIVE.
        /// </summary>
        int _posPrev = -1;
        internal int PreviousIndex
        {
            // Counts back from the end: with 5 entries, value 1 selects index 4, the newest, value
            // 5 selects index 0, and value 0 gives 5, which is out of range.
            set { _posPrev = _Prev.Count - value; }
        }
        /// <summary>
        /// Parallel histories of value, low limit and high limit; SetValues appends to all three
        /// and Reset clears all three, so one index addresses a matching triple.
        /// </summary>
        List<string> _Prev = new List<string>();
        List<string> _PrevLow = new List<string>();
        List<string> _PrevHigh = new List<string>();

        internal string _sCurrent = "";
        string _DisplayName = "";

        string _Name;

        public override int PreviousCount
        {
            get { return _Prev.Count; }
        }

        /// <summary>
        /// Clears the current text and the history only; the parsed numbers, limit strings, history
        /// index and violation count keep their values.
        /// </summary>
        public void Reset()
        {
            _sCurrent = "";
            _Prev.Clear();
            _PrevLow.Clear();
            _PrevHigh.Clear();
        }

        internal override bool Init(string sChannelName, bool HasChannels)
        {
            _HasChannels = HasChannels;

            _iNumViolations = 0;
            _Name = sChannelName;
            _DisplayName = sChannelName;

            StringBuilder sbNomChannel = new StringBuilder(RDB.MaxStrLength + 1);
            // A missing nominal field or an empty name is not an error: Init still returns true
            // and NominalValue later reports N/A.
            if(RDB.RDBGetHandleRead(_Name, "Nominal Value", sbNomChannel) != (short)RDB.FUNC_SUCCESS)
            {
                return true; 
            }
            string sNomName = sbNomChannel.ToString();
            if(string.IsNullOrEmpty(sNomName))
            {
                return true;
            }

            _rvNominal = RealtimeValue.Create(sNomName);
            return true;
        }

        private RealtimeValue.UNIT_SYSTEM_TYPE _UnitSystem = RealtimeValue.UNIT_SYSTEM_TYPE.UNDEFINED_TYPE;
        internal override RealtimeValue.UNIT_SYSTEM_TYPE UnitSystem
        {
            get { return _UnitSystem; }
            set { _UnitSystem = value; }
        }

        RealtimeValue.LABEL_FIELD_TYPE _LabelField;
        internal override RealtimeValue.LABEL_FIELD_TYPE LabelField
        {
            get { return _LabelField; }
            set
            {
                _LabelField = value;

                // SYS_DEFAULT is resolved from the system-wide label type stored as a float in the
                // RDB; if that read fails, the channel name is used.
                RealtimeValue.LABEL_FIELD_TYPE temp = RealtimeValue.LABEL_FIELD_TYPE.NAME;
                if((int)RealtimeValue.LABEL_FIELD_TYPE.SYS_DEFAULT == (int)_LabelField)
                {
                    float v = 0;
                    if(RDB.RDBGetHandleRead("voSysDisplayLabelType", "EU", ref v) == (short)RDB.FUNC_SUCCESS)
                    {
                        temp = (RealtimeValue.LABEL_FIELD_TYPE)((int)v);
                    }
                }

                switch(temp)
                {
                    case RealtimeValue.LABEL_FIELD_TYPE.NAME:
                        _DisplayName = _Name;
                        break;
                    case RealtimeValue.LABEL_FIELD_TYPE.ALIAS:
                        _DisplayName = sAlias;
                        break;
                    case RealtimeValue.LABEL_FIELD_TYPE.CUSTOM_ABBREVIATION:
                        _DisplayName = sCustName;
                        break;
                    case RealtimeValue.LABEL_FIELD_TYPE.MODULE_ABBREV:
                        _DisplayName = sModName;
                        break;
                    // Any other label type keeps the previous display name.
                    default:
                        break;
                }
            }
        }

        internal void SetValues(string sCurrent, string sDQLow, string sDQHigh)
        {
            // Archives the outgoing triple before overwriting it and points the history index at
            // that newest entry, so PreviousValueF shows the value just replaced.
            if(null != _sCurrent)
            {
                _Prev.Add(_sCurrent);
                _PrevLow.Add(_sDQLow);
                _PrevHigh.Add(_sDQHigh);
                _posPrev = _Prev.Count - 1;
            }
            _sCurrent = sCurrent;
            double.TryParse(_sCurrent, out _dCurrent);

            _sDQLow = sDQLow;
            double.TryParse(_sDQLow, out _dDQLow);

            _sDQHigh = sDQHigh;
            double.TryParse(_sDQHigh, out _dDQHigh);

            // Evaluated after the new values are stored, so the count reflects the incoming
            // triple.
            if(DQ_STATE.BAD == DQStatus)
            {
                _iNumViolations++;
            }
        }

        public int NumViolations
        {
            get { return _iNumViolations; }
        }
        internal override bool Update()
        {
            if(null != _rvNominal)
            {
                _rvNominal.OnUpdateData();
            }
            return true;
        }

        public override string CurrentValueF
        {
            get 
            {
                // Blank when the panel has no channels, even though the value is still stored.
                if(!_HasChannels) return "";
                return _sCurrent; 
            }
        }

        public override string DisplayName
        {
            get { return _DisplayName; }
        }

        public override string NominalValue
        {
            get 
            {
                if(null != _rvNominal)
                {
                    return _rvNominal.Value; 
                }

                return "N/A";
            }
        }

        public override string Units
        {
            get { return sUnits; }
        }

        public override string DQLowF
        {
            get { return _sDQLow; }
        }

        public override string DQHighF
        {
            get { return _sDQHigh; }
        }

        public override DQ_STATE DQStatus
        {
            get 
            {
                // Limits are inclusive: with low 0 and high 10, a current of 10 is GOOD and 10.5
                // is BAD.
                if(!(_dDQLow <= _dCurrent && _dCurrent <= _dDQHigh))
                {
                    return DQ_STATE.BAD;
                }
                return DQ_STATE.GOOD;
            }
        }

        public override string DQStatusF
        {
            get 
            {
                EnumDescriptionConverter cons = new EnumDescriptionConverter(typeof(DQ_STATE));
                DQ_STATE state = DQ_STATE.INACTIVE;
                // Without channels the status is cumulative: one BAD SetValues since Init keeps it
                // BAD.
                if(_HasChannels)
                {
                    state = DQStatus;
                }
                else
                {
                    state = (_iNumViolations > 0 ? DQ_STATE.BAD : DQ_STATE.GOOD);
                }
                return cons.ConvertToString(state);
            }
        }

        public override string PreviousValueF
        {
            get 
            {                 
                if(_posPrev < 0 || _posPrev >= _Prev.Count)
                {
                    return "N/A"; 
                }
                return _Prev[_posPrev]; 
            }
        }

        public override string PreviousDQLowF
        {
            get 
            {
                if(_posPrev < 0 || _posPrev >= _PrevLow.Count)
                {
                    return "N/A";
                }
                return _PrevLow[_posPrev]; 
            }
        }

        public override string PreviousDQHighF
        {
            get 
            {
                if(_posPrev < 0 || _posPrev >= _PrevHigh.Count)
                {
                    return "N/A";
                }
                return _PrevHigh[_posPrev]; 
            }
        }

        public override DQ_STATE PreviousState
        {
            get 
            {
                if(_posPrev < 0 || _posPrev >= _Prev.Count)
                {
                    return DQ_STATE.INACTIVE;
                }

                double current;
                double low;
                double high;
                // Unlike DQStatus, an unparsable stored string yields INACTIVE instead of being
                // compared as 0.
                if(!double.TryParse(_Prev[_posPrev], out current))
                {
                    return DQ_STATE.INACTIVE;
                }
                if(!double.TryParse(_PrevLow[_posPrev], out low))
                {
                    return DQ_STATE.INACTIVE;
                }
                if(!double.TryParse(_PrevHigh[_posPrev], out high))
                {
                    return DQ_STATE.INACTIVE;
                }
                if(!(low <= current && current <= high))
                {
                    return DQ_STATE.BAD;
                }
                return DQ_STATE.GOOD;
            }
        }
    }
}

/*
 * Holds the parts of one variable declaration for a generated header and formats them as a single
 * line in Value: a block I/O signal gets its subsystem ID and block name in a trailing comment,
 * and every other HeaderTextType gets the parameter row text after "Expression:". The type name
 * comes from ModelDataSetUtil through MATLABDataType.
 */
namespace TorveVia.ADXProject.ProjXfer
{
    internal class HeaderDefinitionText
    {
        private const string K_ID_DELIMITER = ".";

        private const string K_SUBSYSTEM_IDFORMAT = "<S{0}>";

        private const string K_SUBSYSTEM_IDROOT = "<Root>";

        private const string K_RTWFILEVER_6_2 = "6.2";

        private const string K_RTWFILEVER_7_0 = "7.0";

        private HeaderTextType _HeaderTextType;

        /// <summary>
        /// Defaults to the double token, so MATLABDataType gives "real_T" until another type is
        /// set.
        /// </summary>
        private string _DataType = ModelDataSetUtil.DATATYPE_DOUBLE;

        private string _VariableTitle = string.Empty;

        private string _ArraySuffix = string.Empty;

        private string _SubsystemID = string.Empty;

        private string _BlockName = string.Empty;

        private string _ParameterRowName = string.Empty;

        private HeaderDefinitionText()
        {
        }

        public HeaderTextType HeaderTextType
        {
            get { return _HeaderTextType; }
            set { _HeaderTextType = value; }
        }

        public string DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }

        public string MATLABDataType
        {
            // Tokens without a mapping, the fixed-point one included, give an empty string, and
            // Value then starts with a space.
            get { return ModelDataSetUtil.GetMATLABDataType(_DataType); }
        }

        public string VariableTitle
        {
            get { return _VariableTitle; }
            set { _VariableTitle = value; }
        }

        public string ArraySuffix
        {
            get { return _ArraySuffix; }
            set { _ArraySuffix = value; }
        }

        public string VariableName
        {
            // Plain concatenation: title "gain" with suffix "[2]" gives "gain[2]"; an empty suffix
            // leaves the title alone.
            get { return _VariableTitle + _ArraySuffix; }
        }

        public string SubsystemID
        {
            get { return _SubsystemID; }
            set { _SubsystemID = value; }
        }

        public string BlockName
        {
            get { return _BlockName; }
            set { _BlockName = value; }
        }

        public string ParameterRowName
        {
            get { return _ParameterRowName; }
            set { _ParameterRowName = value; }
        }

        public string Value
        {
            get
            {
                switch (_HeaderTextType)
                {
                    case HeaderTextType.BlockIOSignal:
                        return string.Format("{0} {1}; /* {2}/{3} */", MATLABDataType, VariableName, _SubsystemID, _BlockName);
                    default:
                        // Every HeaderTextType other than BlockIOSignal takes this branch.
                        return string.Format("{0} {1}; /* Expression: {2}", MATLABDataType, VariableName, _ParameterRowName);
                }
            }
        }
    }
}

using System;
using System.Data;

namespace NordaTec.Components.ModelDef
{
    class HeaderDefinitionText
    {
        private const string K_ID_DELIMITER = ".";

        private const string K_SUBSYSTEM_IDFORMAT = "<S{0}>";

        private const string K_SUBSYSTEM_IDROOT = "<Root>";

        private const string K_RTWFILEVER_6_2 = "6.2";

        private const string K_RTWFILEVER_7_0 = "7.0";

        private HeaderTextType _HeaderTextType;

        /// <summary>
        /// Used only if a constructor does not overwrite it, and both public constructors do.
        /// </summary>
        private string _DataType = "SS_DOUBLE";

        private string _VariableTitle = string.Empty;

        private string _ArraySuffix = string.Empty;

        private string _SubsystemID = string.Empty;

        private string _BlockName = string.Empty;

        private string _ParameterRowName = string.Empty;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        private HeaderDefinitionText()
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="signalRow">信号情報のDataRow</param>
        /// <param name="blockDataTable">ブロック情報のDataTable</param>
        /// <param name="rTWFileVersion">rtwのバージョン</param>
        public HeaderDefinitionText(ModelDataSet.SignalRow signalRow, ModelDataSet.BlockDataTable blockDataTable, Version rTWFileVersion)
        {
            // Signal rows leave ParameterRowName empty, since only the parameter constructor sets
            // it.
            HeaderTextType = HeaderTextType.Signal;
            DataType = signalRow.DataType;
            VariableTitle = GetVariableTitle(signalRow);
            ArraySuffix = GetArraySuffix(signalRow);
            // SubsystemID and BlockName each look up the signal's block row separately. With no
            // matching block, both stay empty.
            SubsystemID = GetSubsystemID(signalRow, blockDataTable);
            BlockName = GetBlockName(signalRow, blockDataTable, rTWFileVersion);
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="parameterRow">パラメータ情報のDataRow</param>
        public HeaderDefinitionText(ModelDataSet.ParameterRow parameterRow)
        {
            // Parameter rows leave SubsystemID and BlockName empty, and Value does not use them
            // for this kind.
            this.HeaderTextType = HeaderTextType.Parameter;
            DataType = parameterRow.DataType;
            VariableTitle = GetVariableTitle(parameterRow);
            ArraySuffix = GetArraySuffix(parameterRow);
            ParameterRowName = parameterRow.Name;
        }

        /// <summary>
        /// HeaderTextにしめすTypeを取得または設定します。
        /// </summary>
        public HeaderTextType HeaderTextType
        {
            get
            {
                return _HeaderTextType;
            }

            set
            {
                _HeaderTextType = value;
            }
        }

        /// <summary>
        /// DataType文字列を取得または設定します。
        /// </summary>
        public string DataType
        {
            get
            {
                return _DataType;
            }

            set
            {
                _DataType = value;
            }
        }

        /// <summary>
        /// MATLAB上で定義されたDataType文字列を取得します。
        /// </summary>
        public string MATLABDataType
        {
            get
            {
                return ModelDataSetUtil.GetMATLABDataType(_DataType);
            }
        }

        /// <summary>
        /// Variable名を表す文字列を取得または設定します。
        /// </summary>
        public string VariableTitle
        {
            get
            {
                return _VariableTitle;
            }

            set
            {
                _VariableTitle = value;
            }
        }

        /// <summary>
        /// 配列を表す文字列を取得または設定します。
        /// </summary>
        public string ArraySuffix
        {
            get
            {
                return _ArraySuffix;
            }

            set
            {
                _ArraySuffix = value;
            }
        }

        /// <summary>
        /// Variable名（ VariableTitle + ArraySuffix ）を表す文字列を取得します。
        /// </summary>
        public string VariableName
        {
            get
            {
                // For title "gain" and an array size of 4 this gives "gain[4]", while a scalar
                // gives just "gain".
                return _VariableTitle + _ArraySuffix;
            }
        }

        /// <summary>
        /// SubsystemIDを表す文字列を取得または設定します。
        /// </summary>
        public string SubsystemID
        {
            get
            {
                return _SubsystemID;
            }

            set
            {
                _SubsystemID = value;
            }
        }

        /// <summary>
        /// BlockNameを表す文字列を取得または設定します。
        /// </summary>
        public string BlockName
        {
            get
            {
                return _BlockName;
            }

            set
            {
                _BlockName = value;
            }
        }

        /// <summary>
        /// ParameterNameを表す文字列を取得または設定します。
        /// </summary>
        public string ParameterRowName
        {
            get
            {
                return _ParameterRowName;
            }

            set
            {
                _ParameterRowName = value;
            }
        }

        /// <summary>
        /// 参照文字列を取得します。
        /// </summary>
        public string Value
        {
            get
            {
                // Any type other than Signal is rendered in the parameter form, which names the
                // parameter row after "Expression:".
                if (_HeaderTextType == HeaderTextType.Signal)
                {
                    return string.Format("{0} {1}; /* {2}/{3} */", MATLABDataType, VariableName, _SubsystemID, _BlockName);
                }

                return string.Format("{0} {1}; /* Expression: {2}", MATLABDataType, VariableName, _ParameterRowName);
            }
        }

        /// <summary>
        /// Variable名を取得します。
        /// </summary>
        /// <param name="dataRow">データ行</param>
        /// <returns>Variable名</returns>
        protected static string GetVariableTitle(DataRow dataRow)
        {
            string identifier = ModelDataSetUtil.GetIdentifier(dataRow);

            // Only the part after the last dot is kept, so "a.b.c" gives "c". A dot at position 0,
            // as in ".x", or no dot at all returns the whole identifier.
            int lastIndex = identifier.LastIndexOf(K_ID_DELIMITER);
            if (0 < lastIndex)
            {
                return identifier.Substring(lastIndex + 1); //.の次から最後まで
            }

            return identifier;
        }

        /// <summary>
        /// 配列を表す文字列を取得します。
        /// </summary>
        /// <param name="dataRow">データ行</param>
        /// <returns>配列を表す文字列</returns>
        protected static string GetArraySuffix(DataRow dataRow)
        {
            int arraySize = ModelDataSetUtil.GetArraySize(dataRow);

            // Only sizes above 1 get a suffix. Sizes of 1, 0 or less give an empty string, so the
            // variable is declared as a scalar.
            if (1 < arraySize)
            {
                return string.Format("[{0}]", arraySize);
            }

            return string.Empty;
        }

        /// <summary>
        /// SubsystemIDを表す文字列を取得します。
        /// </summary>
        /// <param name="signalRow">信号情報のDataRow</param>
        /// <param name="blockDataTable">ブロック情報のDataTable</param>
        /// <returns>SubsystemIDを表す文字列</returns>
        protected static string GetSubsystemID(ModelDataSet.SignalRow signalRow, ModelDataSet.BlockDataTable blockDataTable)
        {
            ModelDataSet.BlockRow blockRow = ModelDataSetUtil.GetBlockRow(signalRow, blockDataTable);
            if (blockRow == null)
            {
                return string.Empty;
            }

            int subSysIdx = blockRow.SubSysIdx;
            // A subsystem index of 0 or below is shown as "<Root>", and index 3 is shown as
            // "<S3>".
            if (subSysIdx <= 0)
            {
                return K_SUBSYSTEM_IDROOT;
            }

            return string.Format(K_SUBSYSTEM_IDFORMAT, subSysIdx);
        }

        /// <summary>
        /// BlockNameを表す文字列を取得します。
        /// </summary>
        /// <param name="signalRow">信号情報のDataRow</param>
        /// <param name="blockDataTable">ブロック情報のDataTable</param>
        /// <param name="rTWFileVersion">rtwのバージョン</param>
        /// <returns>BlockNameを表す文字列</returns>
        protected static string GetBlockName(ModelDataSet.SignalRow signalRow, ModelDataSet.BlockDataTable blockDataTable, Version rTWFileVersion)
        {
            ModelDataSet.BlockRow blockRow = ModelDataSetUtil.GetBlockRow(signalRow, blockDataTable);
            if (blockRow == null)
            {
                return string.Empty;
            }

            string blockName = blockRow.Name;

            // Block names are unescaped only for files from version 6.2 up to but not including
            // 7.0. Other versions keep the stored name.
            if (rTWFileVersion >= CommonUtil.GetRTWFileVersion(K_RTWFILEVER_6_2) && rTWFileVersion < CommonUtil.GetRTWFileVersion(K_RTWFILEVER_7_0))
            {
                blockName = CommonUtil.Unescape(blockName);
            }

            return blockName;
        }
    }
}

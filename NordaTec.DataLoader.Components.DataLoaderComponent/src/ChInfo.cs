using System;
using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// チャネル情報Vo
    /// </summary>
    public class ChInfo
    {
        /// <summary>
        /// 変数コードペアインデックス
        /// </summary>
        public int ParamIndex { set; get; }

        /// <summary>
        /// データ型
        /// </summary>
        public DataTypes DataType { set; get; }

        /// <summary>
        /// 補間方法
        /// </summary>
        public IpolTypes IpolType { set; get; }

        /// <summary>
        /// データ演算種類
        /// </summary>
        public OperationTypes OperationType { set; get; }
        
        /// <summary>
        /// ゲインリスト
        /// </summary>
        public List<double> GainList { set; get; }

        /// <summary>
        /// オフセットリスト
        /// </summary>
        public List<double> OffsetList { set; get; }

        /// <summary>
        /// ゲイン演算文字列
        /// </summary>
        public string GainFormula { set; get; }

        /// <summary>
        /// オフセット演算文字列
        /// </summary>
        public string OffsetFormula { set; get; }
        

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChInfo()
        {
            // -1 marks the parameter index as not yet assigned; valid indices are zero or above.
            ParamIndex = -1;
            DataType = DataTypes.Double;
            IpolType = IpolTypes.Step;
            OperationType = OperationTypes.Numerical;
            // Gain and offset lists start empty and are independent of the formula strings, which
            // also start empty.
            GainList = new List<double>();
            OffsetList = new List<double>();
            GainFormula = "";
            OffsetFormula = "";
        }
    }
}

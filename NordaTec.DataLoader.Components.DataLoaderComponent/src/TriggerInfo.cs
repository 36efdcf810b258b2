using System;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// トリガ情報Vo
    /// </summary>
    public class TriggerInfo
    {
        /// <summary>
        /// トリガの論理処理
        /// </summary>
        public TriggerLogics Logic { set; get; }

        /// <summary>
        /// パラメータ
        /// </summary>
        public TriggerSources Source { set; get; }

        /// <summary>
        /// パラメータインデックス
        /// </summary>
        public int Index { set; get; }

        /// <summary>
        /// トリガ発火論理演算子条件
        /// </summary>
        public TriggerOperators Operator { set; get; }

        /// <summary>
        /// トリガ判定値
        /// </summary>
        public double Threshold { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TriggerInfo()
        {
            // Defaults describe an AND-combined equality test on parameter 0 against 0.0.
            Logic = TriggerLogics.And;
            Source = TriggerSources.Parameter;
            Index = 0;
            Operator = TriggerOperators.Equal;
            Threshold = 0.0;
        }
    }
}

using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 停止条件情報Vo
    /// </summary>
    public class StopConditionInfo
    {
        /// <summary>
        /// トリガ情報リスト
        /// </summary>
        public List<TriggerInfo> TriggerList { set; get; }

        /// <summary>
        /// 時刻指定停止時[s]
        /// </summary>
        public double StopTime { set; get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StopConditionInfo()
        {
            // An empty trigger list together with a stop time of 0.0 is the default stop
            // condition.
            TriggerList = new List<TriggerInfo>();
            StopTime = 0.0;
        }
    }
}

using System.Collections.Generic;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// 開始条件情報Vo
    /// </summary>
    public class StartConditionInfo
    {
        /// <summary>
        /// トリガ情報リスト
        /// </summary>
        public List<TriggerInfo> TriggerList { set; get; }

        /// <summary>
        /// 時刻指定開始時[s]
        /// </summary>
        public double StartTime { set; get; }
                
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StartConditionInfo()
        {
            // An empty trigger list together with a start time of 0.0 is the default start
            // condition.
            TriggerList = new List<TriggerInfo>();
            StartTime = 0.0;
        }
    }
}

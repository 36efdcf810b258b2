/*
 * Describes the signal that a start or stop condition triggers on: which data it uses (attribute,
 * type and index), the level it compares against and the slope. DataLogSetting.Check requires a
 * DataIndex other than -1 whenever start or stop uses trigger mode. The constructor's default
 * index must therefore be replaced before such a setting can be registered.
 */
namespace NordaTec.TcNgi.Components.DataLog
{
    /// <summary>
    /// トリガデータ管理クラス
    /// </summary>
    public class LevelTrigger
    {
        /// <summary>コンストラクタ</summary>
        public LevelTrigger()
        {
            dataAttr = DataAttribute.Parameter;
            dataType = DataType.SS_Double;
            // -1 means no trigger data has been chosen, and Check rejects trigger mode while the
            // index holds this value.
            dataIndex = -1;
            level = 0.0;
            slope = SlopeMode.Minus;
        }

        
        private DataAttribute dataAttr;
        /// <summary>データアトリビュート</summary>
        public DataAttribute DataAttribute
        {
            get { return dataAttr; }
            set { dataAttr = value; }
        }

        private DataType dataType;
        /// <summary>データ型</summary>
        public DataType DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        private int dataIndex;
        /// <summary>ロギング対象データのインデックス</summary>
        public int DataIndex
        {
            get { return dataIndex; }
            set { dataIndex = value; }
        }

        private double level;
        /// <summary>トリガレベル</summary>
        public double Level
        {
            get { return level; }
            set { level = value; }
        }

        private SlopeMode slope;
        /// <summary>トリガスロープ</summary>
        public SlopeMode Slope
        {
            get { return slope; }
            set { slope = value; }
        }
    }
}

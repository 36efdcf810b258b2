/*
 * Describes one value to log: which target data it refers to (attribute, type and index), the name
 * written for it in the log file, and a format string. DataLogSetting.Check rejects an item whose
 * DataIndex is still -1. An item built with the constructor's defaults must therefore be given an
 * index before it can be registered.
 */
using System;

namespace NordaTec.TcNgi.Components.DataLog
{
    /// <summary>
    /// 登録するデータ情報
    /// </summary>
    public class DataItem
    {
        /// <summary>コンストラクタ</summary>
        public DataItem()
        {
            dataAttr = DataAttribute.Parameter;
            dataType = DataType.SS_Double;
            // -1 means no data has been chosen yet; Check stops registration with
            // NotRegisterInvalidItem while any item still holds it.
            dataIndex = -1;
            logName = null;
            format = "";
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

        private String logName;
        /// <summary>ログファイルに出力するデータ名</summary>
        public String LogName
        {
            get { return logName; }
            set { logName = value; }
        }

        private String format;
        /// <summary>未使用</summary>
        public String Format
        {
            get { return format; }
            set { format = value; }
        }
    }
}

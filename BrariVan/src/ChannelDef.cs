/*
 * Holds one RDB channel's name together with the handle and write type obtained for it; all three
 * values are set once by the constructor and exposed read-only.
 */
namespace BrariVan
{
    /// <summary>
    /// RDBチャンネル情報クラス
    /// 
    /// RDBチャンネルと、RDBに書き込むタイプ、RDB_Open時に取得したオープンハンドルを保持するクラス
    /// </summary>
    public class ChannelDef
    {
        /// <summary>
        /// RDBチャンネル
        /// </summary>
        public string ChannelName { get { return _channelName; } }

        /// <summary>
        /// RDBオープンハンドル
        /// </summary>
        public int Handle { get { return _handle; } }

        /// <summary>
        /// RDBに書き込むタイプ
        /// </summary>
        public int FieldType { get { return _fieldType; } }

        private string _channelName = string.Empty;
        /// <summary>
        /// Both numeric fields default to -1, but the only constructor overwrites all three fields,
        /// so these defaults are never observed.
        /// </summary>
        private int _handle = -1;
        private int _fieldType = -1;

        public ChannelDef(string channelName, int handle ,int fieldType)
        {
            _channelName = channelName;
            _handle = handle;
            _fieldType = fieldType;
        }
    }
}

namespace BrariVan
{
    /// <summary>
    /// ListItemクラス
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// アイテムの内容
        /// </summary>
        public string Items { get; set; }
    }
}

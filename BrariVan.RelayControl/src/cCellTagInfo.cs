namespace BrariVan.RelayControl
{
    /**
     * @brief セルの情報を保持します。
     */
    internal class cCellTagInfo
    {
        /** @brief 出力状態変数の名前 */
        private string m_prmName = string.Empty;
        /** @brief セルに表示する文字列:OFF状態 */
        private string m_labelOff = string.Empty;
        /** @brief セルに表示する文字列:ON状態 */
        private string m_labelOn = string.Empty;
        /** @brief 出力状態変数の値 */
        private int m_prmValue;

        /**
         * @brief コンストラクタです。
         *
         * @param in_prmName 出力状態変数の名前
         * @param in_labelOff セルに表示する文字列:OFF状態
         * @param in_labelOn セルに表示する文字列:ON状態
         */
        public cCellTagInfo(string in_prmName, string in_labelOff, string in_labelOn)
        {
            // The labels are kept as given, so null labels stay null; only the initializers above
            // supply empty strings.
            m_prmName = in_prmName;
            m_labelOff = in_labelOff;
            m_labelOn = in_labelOn;
        }

        /**
         * 出力状態変数の名前を取得します。
         * @returns 出力状態変数の名前
         */
        public string PrmName
        {
            get
            {
                return m_prmName;
            }
        }

        /**
         * 出力状態変数の値を取得または設定します。
         * @returns 出力状態変数の値
         */
        public int PrmValue
        {
            // PrmValue is not set by the constructor and starts at 0 until a caller assigns it.
            get
            {
                return m_prmValue;
            }
            set
            {
                m_prmValue = value;
            }
        }

        /**
         * セルに表示する文字列:OFF状態を取得します。
         * @returns セルに表示する文字列:OFF状態
         */
        public string LabelOff
        {
            get
            {
                return m_labelOff;
            }
        }

        /**
         * セルに表示する文字列:ON状態を取得します。
         * @returns セルに表示する文字列:ON状態
         */
        public string LabelOn
        {
            get
            {
                return m_labelOn;
            }
        }
    }
}

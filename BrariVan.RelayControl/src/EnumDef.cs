namespace BrariVan.RelayControl
{
    /**
     * @brief 列挙型の定義です
     * @details 将来拡張のことも考えて、内部クラスEnumDefを用意しました。
     * @details Pattern:SafeEnum
     *          Enum型をVariableしたクラスの集合体
     *          加えて、直感的なコードで記述できるようにクラス内にEnum名のクラスを作成
     */
    public class EnumDef
    {
        /** @brief SetPrmの使用モード */
        public enum ePrmSetMode
        {
            /** @brief 直接SetPrmを実行 */
            PSM_Direct,

            /** @brief なにもしない(読み取り専用のGUI用) */
            PSM_None,

        };

        /** @brief 変数の値 */
        public enum ePrmValue
        {
            /** @brief OFF状態 */
            PV_Off,

            /** @brief ON状態 */
            PV_On,
        };

        /** @brief 行追加する方法 */
        public enum eRowAddMode
        {
            /** @brief 静的に追加 */
            RAM_Static,

            /** @brief 動的に追加 */
            RAM_Dynamic,

            /** @brief 静的に追加(行固定) */
            RAM_None = RAM_Static,
        };
    }

    /** @brief アプリケーションの信号受信状態(送信状態信号の値) */
    public enum eTxStatus
    {
        Plugin = 1,
        Indicating = 2,
        Frame = 3,
        Preview = 4,
    }
}

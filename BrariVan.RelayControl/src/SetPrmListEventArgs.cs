/*
 * Bundles a list of name/value assignments into one event argument and declares the delegate type
 * for handlers that receive it. Several parameter changes therefore reach listeners in a single
 * call.
 */
using System;
using System.Collections.Generic;

namespace BrariVan.RelayControl
{
    /** @brief 変更PRMリストの通知イベント */
    public delegate void SetPrmListDelegate(object sender, SetPrmListEventArgs e);

    /**
     * @brief [SetPrmEvent]イベントで使用するデータをカプセル化したクラス
     */
    public class SetPrmListEventArgs : EventArgs
    {
        /** @brief SetPrmで設定する[変数名]と[値]のリスト */
        private List<SetPrmEventArgs> m_setPrmList = null;

        /**
         * @brief コンストラクタ
         * @param in_setPrmList SetPrmで設定する[変数名]と[値]のリスト
         */
        public SetPrmListEventArgs(List<SetPrmEventArgs> in_setPrmList)
        {
            // The caller's list is kept by reference, not copied, so later additions or removals
            // on either side show through SetPrmList.
            m_setPrmList = in_setPrmList;
        }

        /**
         * SetPrmで設定する[変数名]と[値]のリストを取得または設定します。
        * @returns SetPrmで設定する[変数名]と[値]のリスト
         */
        public List<SetPrmEventArgs> SetPrmList 
        {
            get
            {
                return m_setPrmList;
            }
            set
            {
                m_setPrmList = value;
            }
        }
    }
}

/*
 * Carries one parameter assignment, a name plus a numeric value, as event data. Both parts can be
 * changed after construction, so a handler can read them or overwrite them, and
 * SetPrmListEventArgs bundles several of these into one notification.
 */
using System;

namespace BrariVan.RelayControl
{
    /**
     * @brief [SetPrmEvent]イベントで使用するデータをカプセル化したクラス
     */
    public class SetPrmEventArgs : EventArgs
    {
        /** SetPrmで設定する[変数名] */
        private string m_prmName = string.Empty;

        /** SetPrmの[値] */
        private double m_value;

        /**
         * @brief コンストラクタ
         */
        public SetPrmEventArgs(string in_prmName, double in_value)
        {
            // The name is stored exactly as given, so a null argument replaces the empty-string
            // default and Name then returns null.
            m_prmName = in_prmName;
            m_value = in_value;
        }

        /**
         * SetPrmで設定する[変数名]を取得または設定します。
         * @returns SetPrmで設定する[変数名]
         */
        public string Name 
        {
            get
            {
                return m_prmName;
            }
            set
            {
                m_prmName = value;
            }
        }

        /**
         * SetPrmの[値]を取得または設定します。
         * @returns SetPrmの[値]
         */
        public double Value 
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }
    }
}

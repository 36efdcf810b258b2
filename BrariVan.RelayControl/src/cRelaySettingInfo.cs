/*
 * One signal entry of the relay settings document: a signal name and its list of name/value pairs,
 * written as the signal_name and relay_type_list elements. cRelaySetting holds a list of these,
 * and each one holds cRelayTypeInfo items in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrariVan.RelayControl
{
    /**
    * @brief リレー信号の情報リストを保持します。
    */
    [Serializable]
    public class cRelaySettingInfo
    {
        /** @brief リレー信号リスト*/
        private List<cRelayTypeInfo> m_list = new List<cRelayTypeInfo>();

        /** @brief 出力信号名*/
        private string m_signalName = string.Empty;

        /** @brief コンストラクタ */
        public cRelaySettingInfo()
        {
        }

        /**
        * @brief コンストラクタ
        * @param in_signalName 信号名
        * @param in_list リレー信号リスト
        */
        public cRelaySettingInfo(string in_signalName, List<cRelayTypeInfo> in_list)
        {
            // Both arguments are kept as given. The list is shared by reference, so changes made
            // through the caller's list also appear in RelayTypeList, and a null list leaves the
            // property null.
            m_signalName = in_signalName;
            m_list = in_list;
        }

        /** 
         * @brief リレー信号名を設定または取得します。
         */
        [XmlElement(ElementName = "signal_name")]
        public string SignalName 
        {
            get
            {
                return m_signalName;
            }
            set
            {
                m_signalName = value;
            }
        }

        /** 
         * @brief リレー信号リストを設定または取得します。
         */
        [XmlArray("relay_type_list")]
        [XmlArrayItem("relay_type_info")]
        public List<cRelayTypeInfo> RelayTypeList
        {
            get
            {
                return m_list;
            }
            set
            {
                m_list = value;
            }
        }
    }
}

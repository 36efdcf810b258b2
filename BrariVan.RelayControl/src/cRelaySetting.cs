/*
 * Root object of an XML settings document read and written by XmlSerializer: a version number plus
 * a list of per-signal entries, each holding its own list of name/value pairs. The parameterless
 * constructor and the public read-write properties let the serializer create instances and fill
 * them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrariVan.RelayControl
{
    /**
     * @brief 信号リレーデバイス制御CFGファイルの情報を保持します。
     */
    [Serializable]
    [XmlRoot("relaysetting")]
    public class cRelaySetting
    {
        /** @brief リレー情報リスト */
        private List<cRelaySettingInfo> m_list = new List<cRelaySettingInfo>();

        /** @brief CFGファイルのバージョン */
        private int m_version = 1;

        /** @brief コンストラクタ */
        public cRelaySetting()
        {
        }

        /** 
         * @brief コンストラクタ
         * @param in_list リレー情報リスト
         */
        public cRelaySetting(List<cRelaySettingInfo> in_list)
        {
            // Stores the given list by reference. Passing null leaves RelaySettingList null,
            // whereas the parameterless constructor starts with an empty list.
            m_list = in_list;
        }

        /** 
          * @brief CFGファイルのバージョンを取得します。
         */
        [XmlElement(ElementName = "version")]
        public int Version 
        {
            // Version starts at 1, so a document without a version element reads back as 1.
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        /** @brief リレー情報リスト */
        [XmlArray("relay_setting_list")]
        [XmlArrayItem("relay_setting_info")]
        public List<cRelaySettingInfo> RelaySettingList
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

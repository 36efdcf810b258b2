/*
 * Root object of an XML settings document read and written by XmlSerializer: a version number plus
 * a list of per-channel entries, each holding its own list of name/value pairs. The parameterless
 * constructor and the public read-write properties let the serializer create instances and fill
 * them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrariVan.RelayControl
{
    /**
     * @brief 電源リレー制御CFGファイルの情報を保持します。
     */
    [Serializable]
    [XmlRoot("powersetting")]
    public class cPowerSetting
    {
        /** @brief 電源情報リスト */
        private List<cPowerSettingInfo> m_list = new List<cPowerSettingInfo>();

        /** @brief 電源リレー制御CFGファイルのバージョン */
        private int m_version = 1;

        /** @brief コンストラクタ */
        public cPowerSetting()
        {
        }

        /** 
         * @brief コンストラクタ
         * @param in_list 電源情報リスト
         */
        public cPowerSetting(List<cPowerSettingInfo> in_list)
        {
            // Stores the given list by reference. Passing null leaves PowerSettingList null,
            // whereas the parameterless constructor starts with an empty list.
            m_list = in_list;
        }

        /** 
          * @brief 電源リレー制御CFGファイルのバージョンを取得します。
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

        /** @brief 電源情報リスト */
        [XmlArray("power_setting_list")]
        [XmlArrayItem("power_setting_info")]
        public List<cPowerSettingInfo> PowerSettingList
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

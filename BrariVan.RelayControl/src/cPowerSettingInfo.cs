/*
 * One channel entry of the power settings document: a channel name and its list of name/value
 * pairs, written as the unit_channel_name and power_type_list elements. cPowerSetting holds a list
 * of these, and each one holds cPowerTypeInfo items in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrariVan.RelayControl
{
    /**
    * @brief 電源の情報リストを保持します。
    */
    [Serializable]
    public class cPowerSettingInfo
    {
        /** @brief 電源リレーデバイスユニットのチャンネル名*/
        private string m_name = string.Empty;

        /** @brief 出力タイプ情報リスト*/
        private List<cPowerTypeInfo> m_list = new List<cPowerTypeInfo>();

        /** @brief コンストラクタ */
        public cPowerSettingInfo()
        {
        }

        /**
        * @brief コンストラクタ
        * @param in_name 電源リレーデバイスユニットのチャンネル名
        * @param in_list 出力タイプ情報リスト
        */
        public cPowerSettingInfo(string in_name, List<cPowerTypeInfo> in_list)
        {
            // Both arguments are kept as given. The list is shared by reference, so changes made
            // through the caller's list also appear in PowerTypeList, and a null list leaves the
            // property null.
            m_name = in_name;
            m_list = in_list;
        }

        /** 
         * @brief 電源リレーデバイスユニットのチャンネル名を設定または取得します。
         */
        [XmlElement(ElementName = "unit_channel_name")]
        public string Name 
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /** 
         * @brief 出力タイプ情報リストを設定または取得します。
         */
        [XmlArray("power_type_list")]
        [XmlArrayItem("power_type_info")]
        public List<cPowerTypeInfo> PowerTypeList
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

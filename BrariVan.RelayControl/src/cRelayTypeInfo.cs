/*
 * Leaf name/value pair of the relay settings document, written as the relay_type_name and value
 * elements. Both are held as strings, so any numeric meaning is left to the code that reads them.
 */
using System;
using System.Xml.Serialization;

namespace BrariVan.RelayControl
{
    /**
    * @brief 出力タイプの情報を保持します。
    */
    [Serializable]
    public class cRelayTypeInfo
    {
        /** @brief 信号名 */
        private string m_typeName = string.Empty;

        /** @brief 信号値 */
        private string m_value = string.Empty;
        
        /**
        * @brief コンストラクタ
        */
        public cRelayTypeInfo()
        {
        }

        /**
        * @brief コンストラクタ
        * @param in_columnTypeName 信号名
        * @param in_value 信号値
        */
        public cRelayTypeInfo(string in_columnTypeName, string in_value)
        {
            // Either argument may be null and is stored unchanged, replacing the empty-string
            // defaults that the parameterless constructor keeps.
            m_typeName = in_columnTypeName;
            m_value = in_value;
        }

        /** 
         * @brief 信号名を設定または取得します。
         */
        [XmlElement(ElementName = "relay_type_name")]
        public string RelayTypeName 
        {
            get
            {
                return m_typeName;
            }
            set
            {
                m_typeName = value;
            }
        }

        /** 
         * @brief 信号値を設定または取得します。
         */
        [XmlElement(ElementName = "value")]
        public string Value 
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

/*
 * Leaf name/value pair of the power settings document, written as the power_type_name and value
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
    public class cPowerTypeInfo
    {
        /** @brief 電源信号名 */
        private string m_typeName = string.Empty;

        /** @brief 電源信号値 */
        private string m_value = string.Empty;
        
        /**
        * @brief コンストラクタ
        */
        public cPowerTypeInfo()
        {
        }

        /**
        * @brief コンストラクタ
        * @param in_columnTypeName 電源信号名
        * @param in_value 電源信号値
        */
        public cPowerTypeInfo(string in_columnTypeName, string in_value)
        {
            // Either argument may be null and is stored unchanged, replacing the empty-string
            // defaults that the parameterless constructor keeps.
            m_typeName = in_columnTypeName;
            m_value = in_value;
        }

        /** 
         * @brief 電源信号名を設定または取得します。
         */
        [XmlElement(ElementName = "power_type_name")]
        public string PowerTypeName 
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
         * @brief 電源信号値を設定または取得します。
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

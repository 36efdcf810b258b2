/*
 * Holds the list of DataStoreSetting entries and reads or writes it as XML with XmlSerializer.
 * DataStoreManager loads it from DataStorageFile.stfx in the model folder and saves the settings
 * dialog's result there.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BrariVan
{
    /**
     * @brief データ記録設定クラス
     */
    public class DataStoreConfig
    {
        /** @brief データストアの情報を格納するリスト */
        [XmlArrayItem(typeof(DataStoreSetting))]
        public List<DataStoreSetting> DataStoreSettingList { get; set; } = new List<DataStoreSetting>();

        /** @brief Separate Data Storage File name */
        internal const string k_DataStoreFileName = "DataStorageFile.stfx";
        /** @brief 拡張子 */
        public const string k_extension_CSV = ".csv";
        /** @brief 拡張子 */
        public const string k_extension_DAT = ".dat";
        /** @brief 拡張子 */
        public const string k_extension_BIN = ".bdf";

        /**
         * @brief 外部設定ファイルから内部設定を読み込む。
         * @param in_filePath 外部設定ファイルのパス。
         * @return 読み込んだ設定。
         */
        public static DataStoreConfig LoadConfig(string in_filePath)
        {
            // A missing file yields an empty list rather than an error, so no data stores get
            // created; a malformed file throws from Deserialize.
            DataStoreConfig config = new DataStoreConfig();
            if (!File.Exists(in_filePath))
            {
                // 設定ファイルが存在しない
                return (config);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(DataStoreConfig));
            using (FileStream fileStream = new FileStream(in_filePath, FileMode.Open))
            {
                config = (DataStoreConfig)serializer.Deserialize(fileStream);
            }
            return (config);
        }
        /**
         * @brief 内部設定を外部設定ファイルに保存する。
         * @param in_filename 外部設定ファイルのパス。
         * @param in_dataStoreConfig 保存する設定。
         * @return なし。
        */
        public static void SaveConfig(string in_filename, DataStoreConfig in_dataStoreConfig)
        {
            // A null configuration writes nothing; otherwise FileMode.Create replaces any existing
            // file.
            if (in_dataStoreConfig != null)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DataStoreConfig));
                using (FileStream fileStream = new FileStream(in_filename, FileMode.Create))
                {
                    serializer.Serialize(fileStream, in_dataStoreConfig);
                }
            }
        }
    }
}

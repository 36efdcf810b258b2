/*
 * Maps device names to a display form and to a device type read from a comma-separated file beside
 * the executable. The static constructor loads that table once, before either method is first
 * used, and GetDeviceType only reads it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public static class DeviceNameTypeInfo
    {
        static string k_fileName;
        static Dictionary<string, string> m_dicNameToType;

        static DeviceNameTypeInfo()
        {
            k_fileName = "DeviceNameTypeInfo.txt";
            m_dicNameToType = new Dictionary<string, string>();

            //exeと同じディレクトリからファイルを探す
            string directoryPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            string filePath = Path.Combine(directoryPath, k_fileName);

            // Any failure ends loading and keeps the entries added so far. A missing file leaves
            // the table empty, so every lookup returns "".
            try
            {
                using (StreamReader streamReader = new StreamReader(filePath, (Encoding.UTF8)))
                {
                    //1行ずつファイル読み込み
                    while (streamReader.Peek() >= 0)
                    {
                        string[] splitLine = streamReader.ReadLine().Split(',');
                        // Field 0 becomes the key and field 1 the type, and any further fields are
                        // ignored. A line with no comma or a repeated name throws here, which
                        // stops reading.
                        m_dicNameToType.Add(splitLine[0], splitLine[1]);
                    }
                }
            }
            catch
            {
                //読み込みエラー時はそれ以降の行を読み込まない
            }
        }

        //デバイス名から表示デバイス名を取得する
        public static string GetDeviceName(string deviceName)
        {
            if (deviceName == "vs2000-000")
            {
                return "VS2000-Extension";
            }

            if (deviceName == "backplane1")
            {
                return "Backplane1";
            }

            if (deviceName == "backplane2")
            {
                return "Backplane2";
            }

            // Names other than the three above are upper-cased using the current culture; a null
            // name throws NullReferenceException.
            return deviceName.ToUpper();
        }

        //デバイス名からデバイスタイプを取得する
        public static string GetDeviceType(string deviceName)
        {
            // Matching is exact and case-sensitive, and unknown names give "".
            if (m_dicNameToType.ContainsKey(deviceName))
            {
                return m_dicNameToType[deviceName];
            }

            return "";
        }
    }
}

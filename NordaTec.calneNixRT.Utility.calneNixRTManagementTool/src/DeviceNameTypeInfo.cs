/*
 * Maps device names to display names and to device types, loading the types once from
 * DeviceNameTypeInfo.txt beside the executable when the class is first used.
 */
using System.Collections.Generic;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    public static class DeviceNameTypeInfo
    {
        private static string k_fileName;
        private static Dictionary<string, string> m_dicNameToType;

        static DeviceNameTypeInfo()
        {
            k_fileName = "DeviceNameTypeInfo.txt";
            m_dicNameToType = new Dictionary<string, string>();
            string path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            path = System.IO.Path.Combine(path, k_fileName);
            try
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(path, System.Text.Encoding.UTF8))
                {
                    while (reader.Peek() >= 0)
                    {
                        // Each line is split on commas: the first field is the key, the second is
                        // the type, and later fields are ignored. A line without a comma throws,
                        // as does a repeated key. The empty catch then stops loading and keeps
                        // only the earlier lines, and a missing file leaves the map empty.
                        string[] words = reader.ReadLine().Split(',');
                        m_dicNameToType.Add(words[0], words[1]);
                    }
                }
            }
            catch
            {
            }
        }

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
            
            // Names other than the three special cases are upper-cased, so "eth0" becomes "ETH0".
            return deviceName.ToUpper();
        }

        public static string GetDeviceType(string deviceName)
        {
            // Lookup is case-sensitive, and unknown names return an empty string.
            if (m_dicNameToType.ContainsKey(deviceName))
            {
                return m_dicNameToType[deviceName];
            }
            return "";
        }
    }
}

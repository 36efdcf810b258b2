/*
 * Holds the saved target names and IP addresses as parallel lists, with index i for target i.
 * XmlSerializer fills the getter-only lists in place when MainForm loads the file.
 */
using System.Collections.Generic;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public class SettingsFile
    {
        public int Version { get { return m_version; } }
        int m_version = 1;

        public List<string> TargetNameList { get { return m_targetNameList; } }
        List<string> m_targetNameList = new List<string>();

        public List<string> IPAddressList { get { return m_ipAddressList; } }
        List<string> m_ipAddressList = new List<string>();
    }
}

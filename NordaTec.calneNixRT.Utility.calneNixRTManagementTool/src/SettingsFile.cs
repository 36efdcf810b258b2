using System;
using System.Collections.Generic;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// Class for handling INI file.
    /// </summary>
    public class SettingsFile
    {
        /// <summary>
        /// File content version.
        /// </summary>
        private int m_version = 0;

        /// <summary>
        /// Target Name list.
        /// </summary>
        private List<string> m_targetNameList = null;

        /// <summary>
        /// IP address list.
        /// </summary>
        private List<string> m_ipAddressList = null;

        /// <summary>
        /// Linux time zone name.
        /// </summary>
        private string m_timeZone = null;

        /// <summary>
        /// File content version.
        /// </summary>
        public int Version
        {
            get
            {
                return this.m_version;
            }
        }

        /// <summary>
        /// Target Name list.
        /// </summary>
        public List<string> TargetNameList
        {
            get
            {
                // The same list instance is returned each time, so callers change the stored list
                // directly.
                return this.m_targetNameList;
            }
        }

        /// <summary>
        /// IP address list.
        /// </summary>
        public List<string> IPAddressList
        {
            get
            {
                return this.m_ipAddressList;
            }
        }

        /// <summary>
        /// Linux time zone name used for target date/time utilities.
        /// </summary>
        public string TimeZone
        {
            get
            {
                // A null or blank stored value reads as "UTC", so readers never get an empty name.
                return string.IsNullOrWhiteSpace(this.m_timeZone) ? "UTC" : this.m_timeZone;
            }
            set
            {
                // Stored as given, including null or blank. The getter applies the fallback.
                this.m_timeZone = value;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsFile()
        {
            // Version has no setter; a new instance always reports 2.
            this.m_version = 2;
            this.m_targetNameList = new List<string>();
            this.m_ipAddressList = new List<string>();
            this.m_timeZone = "UTC";
        }
    }
}

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// Description: Software information.
    /// </summary>
    public class SoftwareInfo
    {
        /// <summary>
        /// Name
        /// </summary>
        private string m_name;
        /// <summary>
        /// Date
        /// </summary>
        private string m_date;

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            // Null until set; no default is given.
            get { return this.m_name; }
            set { this.m_name = value;  }
        }

        /// <summary>
        /// Date
        /// </summary>
        public string Date
        {
            // Kept as free text, not parsed into a DateTime.
            get { return this.m_date; }
            set { this.m_date = value; }
        }
    }
}

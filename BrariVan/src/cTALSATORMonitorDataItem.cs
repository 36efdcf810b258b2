/*
 * A single monitored entry that pairs a log name with its numeric value, which defaults to 0.
 */
namespace BrariVan
{
    public class cTALSATORMonitorDataItem
    {
        private string m_logName;
        public string LogName
        {
            set { m_logName = value; }
            get { return m_logName; }
        }

        private double m_value = 0;
        public double Value
        {
            set { m_value = value; }
            get { return m_value; }
        }
    }
}

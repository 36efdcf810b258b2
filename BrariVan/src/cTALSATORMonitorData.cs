/*
 * Snapshot of monitored values: a logging time plus a bindable list of named values, one
 * cTALSATORMonitorDataItem per entry. Both are plain replaceable properties with no checks.
 */
using System.ComponentModel;

namespace BrariVan
{
    public class cTALSATORMonitorData
    {
        private double m_loggingTime = 0.0f;
        public double LoggingTime
        {
            set { m_loggingTime = value; }
            get { return m_loggingTime; }
        }
        private BindingList<cTALSATORMonitorDataItem> m_monitorDataList = new BindingList<cTALSATORMonitorDataItem>();
        public BindingList<cTALSATORMonitorDataItem> MonitorDataList
        {
            set { m_monitorDataList = value; }
            get { return m_monitorDataList; }
        }
    }
}

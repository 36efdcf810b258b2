/*
 * Groups one data-log setup: the items to log plus the logging, start, stop and log-file
 * conditions. The copy constructor builds new lists and condition objects from the source, using
 * each part's own copy constructor. The explicit cast to the library's DataLogSetting converts
 * each part through its own explicit cast and clears item Format unless the file format is lvm. It
 * then appends label rows to the log-file header for csv and bdf. UpdateUpdateTimeAutoValue should
 * run before the cast so that the automatic update time reflects the current item count.
 */
using System;
using System.ComponentModel;
using NordaTec.TcNgi.Components.DataLog;

namespace BrariVan
{
    public class cTALSATORSetting
    {
        //-----------------------------------------
        // XMLシリアライズ対象外データ
        [System.Xml.Serialization.XmlIgnore]
        [DefaultValue("LogData")]
        public string Name { get; set; }
        //-----------------------------------------
        private BindingList<cTALSATORDataItem> m_itemList = new BindingList<cTALSATORDataItem>();

        /// <summary>
        /// XmlArrayItem declares the element type, so the list serializes as cTALSATORDataItem
        /// entries.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(typeof(cTALSATORDataItem))]
        public BindingList<cTALSATORDataItem> ItemList
        {
            set { m_itemList = value; }
            get { return m_itemList; }
        }
        /// <summary>
        /// Each condition field starts with a new default object, so a fresh setting never has null
        /// conditions unless a setter assigns null.
        /// </summary>
        private cTALSATORLoggingCondition m_loggingCond = new cTALSATORLoggingCondition();
        public cTALSATORLoggingCondition LoggingCondition
        {
            set { m_loggingCond = value; }
            get { return m_loggingCond; }
        }
        private cTALSATORStartCondition m_startCond = new cTALSATORStartCondition();
        public cTALSATORStartCondition StartCondition
        {
            set { m_startCond = value; }
            get { return m_startCond; }
        }
        private cTALSATORStopCondition m_stopCond = new cTALSATORStopCondition();
        public cTALSATORStopCondition StopCondition
        {
            set { m_stopCond = value; }
            get { return m_stopCond; }
        }
        private cTALSATORLogFileCondition m_logfileCond = new cTALSATORLogFileCondition();
        public cTALSATORLogFileCondition LogFileCondition
        {
            set { m_logfileCond = value; }
            get { return m_logfileCond; }
        }

        public cTALSATORSetting()
        {

        }

        /// <summary>
        /// Copies from setting into new objects, so edits to the copy's item list or conditions do
        /// not change the source's list or condition instances.
        /// </summary>
        public cTALSATORSetting(cTALSATORSetting setting)
        {
            this.ItemList = new BindingList<cTALSATORDataItem>();
            // Each item goes through cTALSATORDataItem's copy constructor, keeping the source
            // order.
            foreach (cTALSATORDataItem item in setting.ItemList)
            {
                this.ItemList.Add(new cTALSATORDataItem(item));
            }
            this.LoggingCondition = new cTALSATORLoggingCondition(setting.LoggingCondition);
            this.StartCondition = new cTALSATORStartCondition(setting.StartCondition);
            this.StopCondition = new cTALSATORStopCondition(setting.StopCondition);
            this.LogFileCondition = new cTALSATORLogFileCondition(setting.LogFileCondition);
        }

        /// <summary>
        /// Builds a new DataLogSetting; in_setting itself is not modified.
        /// </summary>
        public static explicit operator DataLogSetting(cTALSATORSetting in_setting)
        {
            DataLogSetting out_setting = new DataLogSetting
            {
                Name = in_setting.Name,
                ItemList = cTALSATORDataItem.Convert(in_setting.ItemList),
                StartCondition = (NordaTec.TcNgi.Components.DataLog.StartCondition)(in_setting.StartCondition),
                StopCondition = (NordaTec.TcNgi.Components.DataLog.StopCondition)(in_setting.StopCondition),
                LoggingCondition = (NordaTec.TcNgi.Components.DataLog.LoggingCondition)(in_setting.LoggingCondition),
                LogFileCondition = (NordaTec.TcNgi.Components.DataLog.LogFileCondition)(in_setting.LogFileCondition)
            };
            // For every format except lvm, each converted item's Format is set to null after
            // conversion.
            if (out_setting.LogFileCondition.FileFormat != NordaTec.TcNgi.Components.DataLog.FileFormat.lvm)
            {
                foreach (NordaTec.TcNgi.Components.DataLog.DataItem item in out_setting.ItemList)
                {
                    item.Format = null;
                }
            }
            // Runs after LogFileCondition is converted, so the label rows are appended to the
            // header that conversion produced; the names come from the source items, in list
            // order.
            out_setting.LogFileCondition.Header = CreateLabelHeader(out_setting, in_setting.ItemList);
            return out_setting;
        }

        /// <summary>
        /// Refreshes the automatic update time with the item count; a null setting or a null
        /// LoggingCondition makes the call do nothing.
        /// </summary>
        public static void UpdateUpdateTimeAutoValue(cTALSATORSetting setting)
        {
            setting?.LoggingCondition?.UpdateUpdateTimeAutoValue(setting.ItemList.Count);
        }

        /// <summary>
        /// For csv and bdf, appends four tab-separated label rows to the existing header; for any
        /// other format, returns the header unchanged. Each row starts with 1, four tabs and a
        /// label, then one cell per item. Example: csv with items logged as A and B gives the first
        /// row as 1, four tabs, Module Name, tab, A, tab, B, then a newline.
        /// </summary>
        private static string CreateLabelHeader(DataLogSetting setting, BindingList<cTALSATORDataItem> itemList)
        {
            // A null header concatenates as an empty string, so the rows still start at the
            // beginning.
            string header = setting.LogFileCondition.Header;
            var format = setting.LogFileCondition.FileFormat;
            switch (format)
            {
                // csv rows: Module Name and Customer Name both list LogName, PARAMS lists
                // DataName, and UNITS holds one empty cell per item.
                case NordaTec.TcNgi.Components.DataLog.FileFormat.csv:
                    header += ("1" + "\t\t\t\t" + "Module Name");
                    foreach (cTALSATORDataItem item in itemList)
                    {
                        header += ("\t" + item.LogName);
                    }
                    header += Environment.NewLine;
                    header += ("1" + "\t\t\t\t" + "Customer Name");
                    foreach (cTALSATORDataItem item in itemList)
                    {
                        header += ("\t" + item.LogName);
                    }
                    header += Environment.NewLine;
                    header += ("1" + "\t\t\t\t" + "PARAMS");
                    foreach (cTALSATORDataItem item in itemList)
                    {
                        header += ("\t" + item.DataName);
                    }
                    header += Environment.NewLine;
                    header += ("1" + "\t\t\t\t" + "UNITS");
                    // Only the number of items matters here: one tab per item keeps the UNITS row
                    // as wide as the others.
                    foreach (var dum in itemList) { header += ("\t"); }
                    header += Environment.NewLine;
                    break;
                // bdf rows insert two extra columns after the label, before the per-item cells: NA
                // and NA on the first row, date and time labels or formats on the rest.
                case NordaTec.TcNgi.Components.DataLog.FileFormat.bdf:
                    header += ("1" + "\t\t\t\t" + "Module Name" + "\t" + "NA" + "\t" + "NA");
                    foreach (cTALSATORDataItem item in itemList)
                    {
                        header += ("\t" + item.LogName);
                    }
                    header += Environment.NewLine;
                    header += ("1" + "\t\t\t\t" + "Customer Name" + "\t" + "Date" + "\t" + "Time");
                    foreach (cTALSATORDataItem item in itemList)
                    {
                        header += ("\t" + item.LogName);
                    }
                    header += Environment.NewLine;
                    header += ("1" + "\t\t\t\t" + "PARAMS" + "\t" + "Date" + "\t" + "Time");
                    foreach (cTALSATORDataItem item in itemList)
                    {
                        header += ("\t" + item.DataName);
                    }
                    header += Environment.NewLine;
                    header += ("1" + "\t\t\t\t" + "UNITS" + "\t" + "YYY/MMyDD" + "\t" + "HH:MM:SS.SSS");
                    foreach (var dum in itemList) { header += ("\t"); }
                    header += Environment.NewLine;
                    break;
            }

            return header;
        }
    }
}

/*
 * Holds monitoring and logging objects: a monitor record with a logging time and a bindable list
 * of named values, and a target that owns a bindable list of configurations and an adapter built
 * with a reference back to the target. XML serialization skips the target's name and adapter and
 * keeps its system index and configuration list. AddNewConfig renames incoming configurations so
 * their log names stay distinct within the target's list.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using TorveVia;
using TorveVia.Interface;
using System.Collections.Generic;
using NordaTec.ASAM.XIL.Server.Common.CaptureResult;
using Microsoft.Win32;

namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    public class cTALSATORMonitorData
    {
        #region Private

        double m_loggingTime = 0.0;
        /// <summary>
        /// BindingList raises ListChanged on adds and removes, which data-bound views use to
        /// refresh.
        /// </summary>
        BindingList<cTALSATORMonitorDataItem> m_monitorDataList = new BindingList<cTALSATORMonitorDataItem>();

        #endregion

        #region Public Properties

        public double LoggingTime
        {
            get { return m_loggingTime; }
            set{ m_loggingTime = value; }
        }
        public BindingList<cTALSATORMonitorDataItem> MonitorDataList
        {
            get { return m_monitorDataList; }
            set { m_monitorDataList = value; }
        }

        #endregion

    }

    public class cTALSATORMonitorDataItem
    {
        #region Private

        string m_logName;
        double m_value = 0.0;

        #endregion

        #region Public Properties

        public string LogName
        {
            get { return m_logName; }
            set { m_logName = value; }
        }
        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        #endregion

    }


    [Serializable]
    public class cTALSATORTarget
    {
        #region Private

        BindingList<cTALSATORConfig> m_configList;
        TcNgiDataLogAdapter m_agent;
        string m_targetName;
        /// <summary>
        /// Stays -1 until a caller assigns an index.
        /// </summary>
        int m_systemIndex = -1;

        public cTALSATORTarget()
        {
            m_configList = new BindingList<cTALSATORConfig>();
            // The adapter is built with this target, so each target has its own adapter.
            m_agent = new TcNgiDataLogAdapter(this);
        }
        #endregion

        #region Public

        public int SystemIndex
        {
            get { return m_systemIndex; }
            set { m_systemIndex = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string TargetName
        {
            get { return m_targetName; }
            set { m_targetName = value; }
        }
        [System.Xml.Serialization.XmlArrayItem(typeof(cTALSATORConfig))]
        public BindingList<cTALSATORConfig> ConfigList
        {
            get { return m_configList; }
            set { m_configList = value; }

        }
        [System.Xml.Serialization.XmlIgnore]
        public TcNgiDataLogAdapter Adapter
        {
            get { return m_agent; }
            set { m_agent = value; }

        }

        public void AddNewConfig(List<cTALSATORConfig> configList)
        {
            // Each config is appended before the next one is checked, so duplicates within
            // configList itself also get distinct names.
            foreach (cTALSATORConfig conf in configList)
            {
                //add config to configtable.
                string logName = conf.DataLogName;
                bool confEx = true;
                int value = 1;
                // Full passes repeat until one finds no match, and every suffix is appended to the
                // original name. Example: with Log and Log_1 listed, an incoming Log becomes
                // Log_1, then Log_2, and the next pass finds no match.
                while (confEx)
                {
                    confEx = false;
                    foreach (cTALSATORConfig setconf in this.ConfigList)
                    {
                        if (setconf.DataLogName == logName)
                        {
                            logName = conf.DataLogName + "_" + value.ToString();
                            value++;

                            confEx = true;
                        }
                    }
                }
                // The incoming config object itself is renamed, so the caller's instance carries
                // the new name.
                conf.DataLogName = logName;

                this.ConfigList.Add(conf);
            }

        }


        /// <summary>
        /// Configs not present in ConfigList are skipped; matching uses the list's Contains, so it
        /// depends on cTALSATORConfig equality.
        /// </summary>
        public void RemoveConfig(List<cTALSATORConfig> configList)
        {
            foreach (cTALSATORConfig conf in configList)
            {
                if (this.ConfigList.Contains(conf))
                {
                    this.ConfigList.Remove(conf);
                }
            }
        }

        #endregion
    }
}

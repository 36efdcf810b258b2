/*
 * Represents one target with its list of data-log configurations and an adapter object created for
 * it in the constructor. AddNewConfig appends configurations, renaming any whose DataLogName is
 * already in ConfigList until no entry there shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrariVan
{
    [Serializable]
    public class cTALSATORTarget
    {
        /// <summary>
        /// Starts at -1 until a caller assigns an index.
        /// </summary>
        private int m_systemIndex = -1;
        public int SystemIndex
        {
            get { return m_systemIndex; }
            set { m_systemIndex = value; }
        }
        //---------------------------------------
        // XMLシリアライズ対象外データ
        private string m_targetName;
        [System.Xml.Serialization.XmlIgnore]
        public string TargetName
        {
            get { return m_targetName; }
            set { m_targetName = value; }
        }
        //--------------------------------------
        private BindingList<cTALSATORConfig> m_configList;

        [System.Xml.Serialization.XmlArrayItem(typeof(cTALSATORConfig))]
        public BindingList<cTALSATORConfig> ConfigList
        {
            set { m_configList = value; }
            get { return m_configList; }
        }
        /// <summary>
        /// Created in the constructor with this target and excluded from XML, so a target
        /// deserialized by XmlSerializer gets a new adapter from the parameterless constructor.
        /// </summary>
        private TcNgiDataLogAdapter m_agent;
        //----------------------------------------
        // XMLシリアライズ対象外データ
        [System.Xml.Serialization.XmlIgnore]
        public TcNgiDataLogAdapter Adapter
        {
            set { m_agent = value; }
            get { return m_agent; }
        }
        //----------------------------------------

        public cTALSATORTarget()
        {
            m_configList = new BindingList<cTALSATORConfig>();
            m_agent = new TcNgiDataLogAdapter(this);
        }

        /// <summary>
        /// Renames each config in place before adding it, so the caller's objects keep the final
        /// names. Configs added earlier in the same call count as existing names for later ones.
        /// The suffix counter is not reset between passes. Example: with Log and Log_1 present,
        /// adding Log first matches Log and becomes Log_1, then matches Log_1 in the same pass and
        /// becomes Log_2; the next pass finds no match, so Log_2 is added.
        /// </summary>
        public void AddNewConfig(List<cTALSATORConfig> configList)
        {
            foreach (cTALSATORConfig config in configList)
            {
                var name = config.DataLogName;
                var check = true;
                var cnt = 1;
                // Repeats the full scan after any rename, because the new name may collide with an
                // entry the scan has already passed.
                while (check)
                {
                    check = false;
                    foreach (cTALSATORConfig add in ConfigList)
                    {
                        if (add.DataLogName == name)
                        {
                            name = config.DataLogName + "_" + cnt;
                            cnt++;
                            check = true;
                        }
                    }
                }

                config.DataLogName = name;
                ConfigList.Add(config);
            }
        }
    }
}

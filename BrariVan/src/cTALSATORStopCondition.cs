/*
 * Holds the stop settings of a data log and converts them to the library's StopCondition. StopMode
 * has four XML-ignored flags that mirror it for binding, but none of its own for Manual: both
 * Manual and Model set ModellFlag. A flag set true switches StopMode, while false changes nothing
 * else. The cast passes LogCountTrigger only in LogCount mode and LogTimeTrigger only in LogTime
 * mode, sending zero for the unused trigger.
 */
using NordaTec.TcNgi.Components.DataLog;

namespace BrariVan
{
    public class cTALSATORStopCondition
    {
        /// <summary>
        /// The default Model mode agrees with m_modelFlag starting true.
        /// </summary>
        private StopMode m_stopMode = StopMode.Model;
        public StopMode StopMode
        {
            set
            {
                m_stopMode = value;
                // Manual shares ModellFlag with Model, so the flags cannot tell the two apart;
                // StopMode itself keeps Manual.
                if (value == StopMode.Manual || value == StopMode.Model)
                {
                    m_modelFlag = true;
                    m_triggerFlag = m_logTimeFlag = m_logCountFlag = false;
                }
                else if (value == StopMode.Trigger)
                {
                    m_triggerFlag = true;
                    m_modelFlag = m_logTimeFlag = m_logCountFlag = false;
                }
                else if (value == StopMode.LogTime)
                {
                    m_logTimeFlag = true;
                    m_modelFlag = m_triggerFlag = m_logCountFlag = false;
                }
                else if (value == StopMode.LogCount)
                {
                    m_logCountFlag = true;
                    m_modelFlag = m_triggerFlag = m_logTimeFlag = false;
                }
            }
            get { return m_stopMode; }
        }

        /// <summary>
        /// The setter shares the object by reference; the copy constructor builds its own instead.
        /// </summary>
        private cTALSATORLevelTrigger m_levelTrigger = new cTALSATORLevelTrigger();
        public cTALSATORLevelTrigger LevelTrigger
        {
            set { m_levelTrigger = value; }
            get { return m_levelTrigger; }
        }
        //-----------------------------------------
        // XMLシリアライズ対象外データ
        private bool m_triggerFlag;
        [System.Xml.Serialization.XmlIgnore]
        public bool TriggerFlag
        {
            get { return m_triggerFlag; }
            set
            {
                // True selects StopMode.Trigger; false leaves StopMode and the other flags as they
                // are.
                m_triggerFlag = value;
                m_stopMode = value ? StopMode.Trigger : m_stopMode;
            }
        }

        private bool m_logTimeFlag;
        [System.Xml.Serialization.XmlIgnore]
        public bool LogTimeFlag
        {
            get { return m_logTimeFlag; }
            set
            {
                m_logTimeFlag = value;
                m_stopMode = value ? StopMode.LogTime : m_stopMode;
            }
        }

        private bool m_logCountFlag;
        [System.Xml.Serialization.XmlIgnore]
        public bool LogCountFlag
        {
            get { return m_logCountFlag; }
            set
            {
                m_logCountFlag = value;
                m_stopMode = value ? StopMode.LogCount : m_stopMode;
            }
        }

        private bool m_modelFlag = true;
        [System.Xml.Serialization.XmlIgnore]
        public bool ModellFlag
        {
            get { return m_modelFlag; }
            set
            {
                // Setting this true turns a Manual StopMode into Model.
                m_modelFlag = value;
                m_stopMode = value ? StopMode.Model : m_stopMode;
            }
        }
        //-----------------------------------------
        private uint m_logCountTrigger = 1;
        //-----------------------------------------

        public uint LogCountTrigger
        {
            // Sent as SavePointTrigger only when StopMode is LogCount.
            set { m_logCountTrigger = value; }
            get { return m_logCountTrigger; }
        }
        /// <summary>
        /// Sent as SaveTimeTrigger only when StopMode is LogTime.
        /// </summary>
        private double m_logTimeTrigger = 1;
        public double LogTimeTrigger
        {
            set { m_logTimeTrigger = value; }
            get { return m_logTimeTrigger; }
        }

        /// <summary>
        /// A new object starts in Model mode with ModellFlag true and both trigger values at 1.
        /// </summary>
        public cTALSATORStopCondition()
        {

        }

        /// <summary>
        /// StopMode is copied after the flags, so the copy keeps the source mode, including
        /// Manual.
        /// </summary>
        public cTALSATORStopCondition(cTALSATORStopCondition condition)
        {
            // Builds a new level trigger from the source's rather than sharing it.
            this.LevelTrigger = new cTALSATORLevelTrigger(condition.LevelTrigger);
            this.LogCountTrigger = condition.LogCountTrigger;
            this.LogTimeTrigger = condition.LogTimeTrigger;
            // Each true flag switches the mode as it is copied; the final StopMode assignment then
            // resets all four flags to match the source mode.
            this.ModellFlag = condition.ModellFlag;
            this.TriggerFlag = condition.TriggerFlag;
            this.LogTimeFlag = condition.LogTimeFlag;
            this.LogCountFlag = condition.LogCountFlag;
            this.StopMode = condition.StopMode;
        }

        /// <summary>
        /// Copies the level trigger through its explicit cast and maps StopMode; a value outside
        /// the five cases leaves the mode and both triggers unassigned here.
        /// </summary>
        public static explicit operator StopCondition(cTALSATORStopCondition in_condition)
        {
            StopCondition out_condition = new StopCondition();
            out_condition.LevelTrigger = (NordaTec.TcNgi.Components.DataLog.LevelTrigger)in_condition.LevelTrigger;
            switch (in_condition.StopMode)
            {
                case BrariVan.StopMode.Manual:
                    out_condition.StopMode = NordaTec.TcNgi.Components.DataLog.StopMode.Manual;
                    out_condition.SavePointTrigger = 0;
                    out_condition.SaveTimeTrigger = 0;
                    break;

                case BrariVan.StopMode.Model:
                    out_condition.StopMode = NordaTec.TcNgi.Components.DataLog.StopMode.Model;
                    out_condition.SavePointTrigger = 0;
                    out_condition.SaveTimeTrigger = 0;
                    break;

                case BrariVan.StopMode.Trigger:
                    out_condition.StopMode = NordaTec.TcNgi.Components.DataLog.StopMode.Trigger;
                    out_condition.SavePointTrigger = 0;
                    out_condition.SaveTimeTrigger = 0.0;
                    break;

                case BrariVan.StopMode.LogCount:
                    out_condition.StopMode = NordaTec.TcNgi.Components.DataLog.StopMode.LogCount;
                    out_condition.SavePointTrigger = in_condition.LogCountTrigger;
                    out_condition.SaveTimeTrigger = 0.0;
                    break;

                // Example: LogTime with LogTimeTrigger 30 sends SaveTimeTrigger 30 and
                // SavePointTrigger 0; LogCount with LogCountTrigger 500 sends SavePointTrigger 500
                // and SaveTimeTrigger 0.
                case BrariVan.StopMode.LogTime:
                    out_condition.StopMode = NordaTec.TcNgi.Components.DataLog.StopMode.LogTime;
                    out_condition.SavePointTrigger = 0;
                    out_condition.SaveTimeTrigger = in_condition.LogTimeTrigger;
                    break;
            }

            return out_condition;
        }
    }
}

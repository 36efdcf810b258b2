/*
 * Holds the start settings of a data log and converts them to the library's StartCondition.
 * StartMode and Repeat each have XML-ignored bool flags that mirror them for binding. Setting an
 * enum updates all of its flags; setting a flag true switches the enum, while setting it false
 * changes nothing else. The cast keeps the pre-trigger and repeat counts only in Trigger mode, and
 * only when the matching option is active; in all other cases it sends 0.
 */
using NordaTec.TcNgi.Components.DataLog;

namespace BrariVan
{
    public class cTALSATORStartCondition
    {
        /// <summary>
        /// The default Model mode matches m_modelFlag starting true.
        /// </summary>
        private StartMode m_startMode = StartMode.Model;
        public StartMode StartMode
        {
            set
            {
                m_startMode = value;
                // Each of the three known modes sets its own flag and clears the other two; any
                // other value leaves the flags as they were.
                if (value == StartMode.Manual)
                {
                    m_manualFlag = true;
                    m_modelFlag = m_triggerFlag = false;
                }
                else if (value == StartMode.Model)
                {
                    m_modelFlag = true;
                    m_manualFlag = m_triggerFlag = false;
                }
                else if (value == StartMode.Trigger)
                {
                    m_triggerFlag = true;
                    m_modelFlag = m_manualFlag = false;
                }
            }
            get { return m_startMode; }
        }
        /// <summary>
        /// The setter shares the object by reference; the copy constructor makes its own copy
        /// instead.
        /// </summary>
        private cTALSATORLevelTrigger m_levelTrigger = new cTALSATORLevelTrigger();
        public cTALSATORLevelTrigger LevelTrigger
        {
            set { m_levelTrigger = value; }
            get { return m_levelTrigger; }
        }
        private bool m_preTrigger;
        public bool PreTrigger
        {
            set { m_preTrigger = value; }
            get { return m_preTrigger; }
        }
        /// <summary>
        /// Passed on by the cast only when PreTrigger is true and the mode is Trigger.
        /// </summary>
        private uint m_preTriggerCount = 1;
        public uint PreTriggerCount
        {
            set { m_preTriggerCount = value; }
            get { return m_preTriggerCount; }
        }
        private Repeat m_repeat;
        public Repeat Repeat
        {
            set
            {
                m_repeat = value;
                // Repeat keeps InfinifyFlag and DeterminateFlag opposite for its two known values;
                // any other value leaves both as they were.
                if (value == Repeat.Infinity)
                {
                    m_infinifyFlag = true;
                    m_determinateFlag = false;
                }
                else if (value == Repeat.Determinate)
                {
                    m_infinifyFlag = false;
                    m_determinateFlag = true;
                }
            }
            get { return m_repeat; }
        }
        //-----------------------------------------
        // XMLシリアライズ対象外データ
        private bool m_manualFlag;
        private bool m_modelFlag = true;
        private bool m_triggerFlag;
        /// <summary>
        /// Starts true, so a new object reports infinite repeat through the flags.
        /// </summary>
        private bool m_infinifyFlag = true;
        private bool m_determinateFlag;

        [System.Xml.Serialization.XmlIgnore]
        public bool InfinifyFlag
        {
            get { return m_infinifyFlag; }
            set
            {
                // True selects Repeat.Infinity; false leaves Repeat and DeterminateFlag untouched.
                m_infinifyFlag = value;
                m_repeat = value ? Repeat.Infinity : m_repeat;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool DeterminateFlag
        {
            get { return m_determinateFlag; }
            set
            {
                m_determinateFlag = value;
                m_repeat = value ? Repeat.Determinate : m_repeat;
            }
        }
        //-----------------------------------------
        private uint m_repeatCount = 1;
        /// <summary>
        /// Passed on only in Trigger mode with Repeat set to Determinate.
        /// </summary>
        public uint RepeatCount
        {
            set { m_repeatCount = value; }
            get { return m_repeatCount; }
        }
        //-----------------------------------------
        // XMLシリアライズ対象外データ
        [System.Xml.Serialization.XmlIgnore]
        public bool ManualFlag
        {
            get { return m_manualFlag; }
            set
            {
                // Same pattern as the other flags: true switches StartMode to Manual, false only
                // clears this flag.
                m_manualFlag = value;
                m_startMode = value ? StartMode.Manual : m_startMode;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ModelFlag
        {
            get { return m_modelFlag; }
            set
            {
                m_modelFlag = value;
                m_startMode = value ? StartMode.Model : m_startMode;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool TriggerFlag
        {
            get { return m_triggerFlag; }
            set
            {
                m_triggerFlag = value;
                m_startMode = value ? StartMode.Trigger : m_startMode;
            }
        }
        //-----------------------------------------

        public cTALSATORStartCondition()
        {

        }

        /// <summary>
        /// StartMode and Repeat are set first, which resets their flags. The flags are then copied
        /// in order, and each true one reapplies its mode. If the source's flags agree with its
        /// enums, the copy ends with the same mode and repeat.
        /// </summary>
        public cTALSATORStartCondition(cTALSATORStartCondition condition)
        {
            this.StartMode = condition.StartMode;
            // A new level trigger is built from the source's, so the copy does not share it.
            this.LevelTrigger = new cTALSATORLevelTrigger(condition.LevelTrigger);
            this.PreTrigger = condition.PreTrigger;
            this.PreTriggerCount = condition.PreTriggerCount;
            this.Repeat = condition.Repeat;
            this.RepeatCount = condition.RepeatCount;
            this.ManualFlag = condition.ManualFlag;
            this.ModelFlag = condition.ModelFlag;
            this.TriggerFlag = condition.TriggerFlag;
            this.InfinifyFlag = condition.InfinifyFlag;
            this.DeterminateFlag = condition.DeterminateFlag;
        }

        /// <summary>
        /// Converts the level trigger through its own explicit cast, then maps the mode.
        /// </summary>
        public static explicit operator StartCondition(cTALSATORStartCondition in_condition)
        {
            StartCondition out_condition = new StartCondition
            {
                LevelTrigger = (NordaTec.TcNgi.Components.DataLog.LevelTrigger)(in_condition.LevelTrigger)
            };

            // A mode other than these three leaves StartMode and both counts unassigned here.
            switch (in_condition.StartMode)
            {
                // Manual and Model never carry pre-trigger or repeat counts.
                case BrariVan.StartMode.Manual:
                    out_condition.StartMode = NordaTec.TcNgi.Components.DataLog.StartMode.Manual;
                    out_condition.PreTriggerCount = 0;
                    out_condition.RepeatCount = 0;
                    break;

                case BrariVan.StartMode.Model:
                    out_condition.StartMode = NordaTec.TcNgi.Components.DataLog.StartMode.Model;
                    out_condition.PreTriggerCount = 0;
                    out_condition.RepeatCount = 0;
                    break;

                case BrariVan.StartMode.Trigger:
                    out_condition.StartMode = NordaTec.TcNgi.Components.DataLog.StartMode.Trigger;
                    // Example: Trigger with PreTrigger false and PreTriggerCount 10 sends 0; with
                    // Repeat Infinity and RepeatCount 3, RepeatCount is sent as 0.
                    out_condition.PreTriggerCount = (in_condition.PreTrigger) ? in_condition.PreTriggerCount : 0;
                    out_condition.RepeatCount = (in_condition.Repeat == Repeat.Determinate) ? in_condition.RepeatCount : 0;
                    break;
            }

            return out_condition;
        }
    }
}

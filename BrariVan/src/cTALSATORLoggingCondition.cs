/*
 * Holds the logging-rate settings of a data-log setup and converts them to the library's
 * LoggingCondition through an explicit cast. UpdateMode and the two XML-ignored flags
 * UpdateTimeFlag and UpdateCountFlag mirror each other, so a UI can bind either the enum or the
 * flags. When ManualSetting is false, the cast ignores the manual values and uses UpdateTimeAuto
 * instead. UpdateTimeAuto changes only when UpdateUpdateTimeAutoValue runs, so that method must be
 * called with the current item count before the cast if the value is to match the present
 * Interval.
 */
using System;
using NordaTec.TcNgi.Components.DataLog;

namespace BrariVan
{
    public class cTALSATORLoggingCondition
    {
        /// <summary>
        /// Divisor in UpdateUpdateTimeAutoValue: logItemNum / Interval is divided by this count,
        /// and the quotient decides between an automatic update time of 1 and 2.
        /// </summary>
        private const int k_available_dataNum = 5000000;

        //-----------------------------------------
        // XMLシリアライズ対象外データ
        private double m_baseRate;
        /// <summary>
        /// XmlIgnore keeps BaseRate out of the serialized XML, so it must be set again after
        /// loading; the copy constructor and the cast both pass it through unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double BaseRate
        {
            get { return m_baseRate; }
            set { m_baseRate = value; }

        }
        //-----------------------------------------

        private double m_interval = 1;//unit[msec]
        /// <summary>
        /// Interval is the only input besides the item count that UpdateUpdateTimeAutoValue reads;
        /// changing it does not refresh UpdateTimeAuto by itself.
        /// </summary>
        public double Interval
        {
            set { m_interval = value; }
            get { return m_interval; }
        }
        private UpdateMode m_updateMode;
        public UpdateMode UpdateMode
        {
            set
            {
                m_updateMode = value;
                // Only the two known modes update the flags, keeping them opposite; any other
                // value is stored while both flags keep their previous state.
                if (value == UpdateMode.LoggingTime)
                {
                    m_updataTimeFlag = true;
                    m_updateCountFlag = false;
                }
                else if (value == UpdateMode.LoggingCount)
                {
                    m_updataTimeFlag = false;
                    m_updateCountFlag = true;
                }
            }
            get { return m_updateMode; }
        }
        /// <summary>
        /// Read by the cast only when ManualSetting is true and the mode is LoggingTime.
        /// </summary>
        private double m_updateTime = 1;
        //-----------------------------------------
        // XMLシリアライズ対象外データ
        private bool m_updateCountFlag;
        /// <summary>
        /// Starts true with UpdateCountFlag false, so a new object reports the time-based mode
        /// through the flags.
        /// </summary>
        private bool m_updataTimeFlag = true;
        /// <summary>
        /// Starts at 1, the value the cast uses if UpdateUpdateTimeAutoValue has never run.
        /// </summary>
        private double _updateTimeAuto = 1;

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdateTimeFlag
        {
            get { return m_updataTimeFlag; }
            set
            {
                // Setting true switches UpdateMode to LoggingTime; setting false changes neither
                // the mode nor UpdateCountFlag, so the mode keeps its last value.
                m_updataTimeFlag = value;
                m_updateMode = value ? UpdateMode.LoggingTime : m_updateMode;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool UpdateCountFlag
        {
            get { return m_updateCountFlag; }
            set
            {
                // Same pattern as UpdateTimeFlag: true selects LoggingCount, false leaves the mode
                // as it was.
                m_updateCountFlag = value;
                m_updateMode = value ? UpdateMode.LoggingCount : m_updateMode;
            }
        }
        //-----------------------------------------

        public double UpdateTime
        {
            set { m_updateTime = value; }
            get { return m_updateTime; }
        }
        //-----------------------------------------

        private uint m_updateCount = 1;
        public uint UpdateCount
        {
            set { m_updateCount = value; }
            get { return m_updateCount; }
        }
        //-----------------------------------------
        public bool ManualSetting { get; set; }

        //-----------------------------------------
        // XMLシリアライズ対象外データ
        [System.Xml.Serialization.XmlIgnore]
        public double UpdateTimeAuto
        {
            get { return _updateTimeAuto; }
            set { _updateTimeAuto = value; }
        }


        //-----------------------------------------

        public cTALSATORLoggingCondition()
        {

        }

        /// <summary>
        /// UpdateMode is assigned first and the two flags after it, so a true flag overrides the
        /// mode; when both are true, UpdateCountFlag is set last and leaves the mode at
        /// LoggingCount.
        /// </summary>
        public cTALSATORLoggingCondition(cTALSATORLoggingCondition condition)
        {
            BaseRate = condition.BaseRate;
            Interval = condition.Interval;
            UpdateMode = condition.UpdateMode;
            UpdateTime = condition.UpdateTime;
            UpdateCount = condition.UpdateCount;
            UpdateTimeFlag = condition.UpdateTimeFlag;
            UpdateCountFlag = condition.UpdateCountFlag;
            ManualSetting = condition.ManualSetting;
            UpdateTimeAuto = condition.UpdateTimeAuto;
        }

        /// <summary>
        /// BaseRate and Interval are always copied; for manual settings, only the active mode's
        /// value is passed and the other is set to 0.
        /// </summary>
        public static explicit operator LoggingCondition(cTALSATORLoggingCondition in_condition)
        {
            LoggingCondition out_condition = new LoggingCondition();

            out_condition.BaseRate = in_condition.BaseRate;
            out_condition.Interval = in_condition.Interval;

            // Manual path: the value for the unused mode is zeroed. A mode other than the two
            // cases leaves UpdateMode, UpdateTime and UpdateCount unassigned here.
            if (in_condition.ManualSetting)
            {
                switch (in_condition.UpdateMode)
                {
                    case BrariVan.UpdateMode.LoggingTime:
                        out_condition.UpdateMode = NordaTec.TcNgi.Components.DataLog.UpdateMode.LoggingTime;
                        out_condition.UpdateTime = in_condition.UpdateTime;
                        out_condition.UpdateCount = 0;
                        break;
                    case BrariVan.UpdateMode.LoggingCount:
                        out_condition.UpdateMode = NordaTec.TcNgi.Components.DataLog.UpdateMode.LoggingCount;
                        out_condition.UpdateTime = 0;
                        out_condition.UpdateCount = in_condition.UpdateCount;
                        break;
                }
            }
            else
            {
                // Automatic path: always time-based, with UpdateTimeAuto as the time, whatever
                // UpdateMode, UpdateTime or UpdateCount hold.
                out_condition.UpdateMode = NordaTec.TcNgi.Components.DataLog.UpdateMode.LoggingTime;
                out_condition.UpdateTime = in_condition.UpdateTimeAuto;
                out_condition.UpdateCount = 0;
            }

            return out_condition;
        }

        /// <summary>
        /// An Interval of 1 or more is used as the time unchanged. Below 1, the time becomes 2 when
        /// logItemNum / Interval / 5000000 reaches 2, and 1 otherwise. Example: Interval 0.5 with
        /// 3000000 items gives 1.2, so 1; Interval 0.1 with 1000000 items gives 2, so 2.
        /// </summary>
        public void UpdateUpdateTimeAutoValue(int logItemNum)
        {
            double time = m_interval;
            try
            {
                // A zero Interval divides in double arithmetic to infinity, which takes the 2
                // branch; a negative one gives a negative quotient and so 1.
                if (m_interval < 1)
                {
                    time = logItemNum / m_interval / k_available_dataNum;
                    if (time >= 2)
                    {
                        time = 2;
                    }
                    else
                    {
                        time = 1;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the calculation falls back to 2.
                time = 2;
            }
            _updateTimeAuto = time;
        }
    }
}

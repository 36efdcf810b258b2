/*
 * Extends Model.Map with remote-database read and write handles, field and channel types, a
 * display precision and the latest value as a double, string or float array. The full constructor
 * casts eMeasType to Map.eRemoteType by number and resets every added field. The copy constructor
 * leaves them at their initializers, which hold the same defaults.
 */
namespace ZenreLor
{
    public class MapInfo : Model.Map
    {
        public const int DEFAULT_PRECISION = 2;

        /// <summary>
        /// Both this class and Configuration cast these values to Map.eRemoteType by number, so
        /// During 1, After 2, SecondStep 3 and Event 4 must keep these numbers.
        /// </summary>
        public enum eMeasType
        {
            None = 0,
            During = 1,
            After = 2,
            SecondStep = 3,
            Event = 4
        };

        public MapInfo() : base()
        {
        }

        public MapInfo(global::Model.Map map) : base(map)
        {
        }

        /// <summary>
        /// The final base argument is always an empty string.
        /// </summary>
        public MapInfo(string localName, string remoteName,
           eMeasType remoteType, int remoteStartingIndex, int remoteLength, bool timeHistory,
                           Model.Map.MapStatusEnum remoteNameExists) : base(
                                                localName, remoteName, (Model.Map.eRemoteType)remoteType, remoteStartingIndex,
                                                              remoteLength, timeHistory, remoteNameExists, "")
        {
            // Handles and field type start at -1 and stay there until a caller, such as
            // Configuration, stores a looked-up handle.
            m_remoteIndex = -1;
            m_RDBReadHandle = -1;
            m_RDBWriteHandle = -1;
            m_RDBChannelType = RDBChannelType.Undefined;
            m_RDBFieldType = -1;
            m_Precision = DEFAULT_PRECISION;
            m_stringValue = "";
        }

        public int RemoteIndex
        {
            get { return m_remoteIndex; }
            set { m_remoteIndex = value; }
        }

        public int RDBReadHandle
        {
            set { m_RDBReadHandle = value; }
            get { return m_RDBReadHandle; }
        }

        public int RDBWriteHandle
        {
            set { m_RDBWriteHandle = value; }
            get { return m_RDBWriteHandle; }
        }

        public RDBChannelType RDBChannelType
        {
            set { m_RDBChannelType = value; }
            get { return m_RDBChannelType; }
        }

        public int RDBFieldType
        {
            set { m_RDBFieldType = value; }
            get { return m_RDBFieldType; }
        }

        public int Precision
        {
            set { m_Precision = value; }
            get { return m_Precision; }
        }

        public float[] ArrayValues
        {
            set { m_arrayValues = value; }
            get { return m_arrayValues; }
        }

        public DataTypeEnum DataType
        {
            set { m_dataType = value; }
            get { return m_dataType; }
        }

        public double DoubleValue
        {
            set { m_doubleValue = value; }
            get { return m_doubleValue; }
        }

        public string StringValue
        {
            set { m_stringValue = value; }
            get { return m_stringValue; }
        }

        /// <summary>
        /// Two null arrays count as equal; a single null or a length difference counts as unequal.
        /// Otherwise elements are compared with !=, so {1f, 2f} equals {1f, 2f}, but an array
        /// holding NaN never equals even itself.
        /// </summary>
        public bool EqualsArrayValues(float[] values)
        {
            if (m_arrayValues == null && values == null)
            {
                return true;
            }
            if (m_arrayValues == null || values == null ||
                m_arrayValues.Length != values.Length)
            {
                return false;
            }
            for (int index = 0; index < m_arrayValues.Length; index++)
            {
                if (m_arrayValues[index] != values[index])
                {
                    return false;
                }
            }
            return true;
        }

        private int m_remoteIndex = -1;
        private DataTypeEnum m_dataType;
        private int m_RDBReadHandle = -1;
        private int m_RDBWriteHandle = -1;
        private RDBChannelType m_RDBChannelType = RDBChannelType.Undefined;
        private int m_RDBFieldType = -1;
        /// <summary>
        /// Starts at 2 regardless of any precision value a caller had in mind when building the
        /// entry.
        /// </summary>
        private int m_Precision = DEFAULT_PRECISION;
        private double m_doubleValue;
        private string m_stringValue = "";
        /// <summary>
        /// Null until set; EqualsArrayValues treats null as its own distinct value.
        /// </summary>
        private float[] m_arrayValues;

    }
}

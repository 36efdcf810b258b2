/*
 * Extends a map with runtime RDB data (read and write handles, field type, channel type, customer
 * name), a display Precision and the current value. DoubleValue reads and writes through whichever
 * typed container the base's ModelDataType created, while ArrayValues and StringValue hold their
 * values directly. Clone runs the base copy first and then overwrites what the ChannelName refresh
 * produced. Compare returns early when the base fields already differ. Changing ChannelType raises
 * RDBChannelTypeChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Model
{
	public class MapInfo : Map
	{
        public MapInfo() { Precision = DEFAULT_PRECISION; }

        /// <summary>
        /// The base copy constructor runs Map.Clone while this object is already a MapInfo, so the
        /// ChannelName assignment does the customer-name lookup and RDB check. Handles and field
        /// type keep their initial -1.
        /// </summary>
        public MapInfo( Map map )
            :base(map)
        {
            Precision = DEFAULT_PRECISION;
        }

        /// <summary>
        /// Runs the parameterless Map constructor first and then copies every field, including
        /// Precision and the current value.
        /// </summary>
        public MapInfo( MapInfo info ) { Clone(info); }

        public MapInfo(string channelName, string remoteName, eRemoteType remoteType, int remoteStartingIndex, int remoteLength, bool timeHistory, MapStatusEnum mapStatus, string modelDataType)
            : base(channelName, remoteName, remoteType, remoteStartingIndex, remoteLength, timeHistory, mapStatus, modelDataType)
        { }

        #region Public Events
        /// <summary>
        /// Raised by the ChannelType setter after the field has changed, including the switch to
        /// VirtualOutput made when ChannelName changes.
        /// </summary>
        public event EventHandler RDBChannelTypeChanged;
        #endregion

        /// <summary>
        /// base.Clone must come first because its ChannelName assignment rewrites CustomerName from
        /// the RDB; the line after it puts back the source's name, subject to validation.
        /// DoubleValue is copied after the base has created the target's own container, so the
        /// value lands there. ArrayValues and LinkedName are arrays, so the copy refers to the same
        /// instances as the source.
        /// </summary>
        internal void Clone( MapInfo info )
        {
            base.Clone(info);
            CustomerName    = info.CustomerName;
            RemoteIndex     = info.RemoteIndex;
            RDBReadHandle   = info.RDBReadHandle;
            RDBWriteHandle  = info.RDBWriteHandle;
            RDBFieldType    = info.RDBFieldType;
            SigLabel        = info.SigLabel;
            Precision       = info.Precision;
            ArrayValues     = info.ArrayValues;
            DataType        = info.DataType;
            DoubleValue     = info.DoubleValue;
            StringValue     = info.StringValue;
            LinkedName      = info.LinkedName;
        }

        /// <summary>
        /// Checks MapInfo fields after the base check and stops at the first difference. With
        /// ignoreFile true every one of them is skipped except Precision, which is always compared.
        /// LinkedName is compared by array reference, not by content, and ArrayValues, DoubleValue
        /// and StringValue are not compared.
        /// </summary>
        protected bool Compare( MapInfo info, bool ignoreFile )
        {
            bool isSame = base.Compare(info, ignoreFile);
            if (!isSame)
                return isSame;
            if( CustomerName != info.CustomerName && !ignoreFile )
                isSame = false;
            else if( ChannelType != info.ChannelType && !ignoreFile )
                isSame = false;
            else if( RemoteIndex != info.RemoteIndex && !ignoreFile )
                isSame = false;
            else if( RDBReadHandle != info.RDBReadHandle && !ignoreFile )
                isSame = false;
            else if( RDBWriteHandle != info.RDBWriteHandle && !ignoreFile )
                isSame = false;
            else if( RDBFieldType != info.RDBFieldType && !ignoreFile )
                isSame = false;
            else if( SigLabel != info.SigLabel && !ignoreFile)
                isSame = false;
            else if (Precision != info.Precision)
                isSame = false;
            else if( DataType != info.DataType && !ignoreFile )
                isSame = false;
            else if( LinkedName != info.LinkedName && !ignoreFile )
                isSame = false;

            return isSame;
        }

        /// <summary>
        /// Null equals only null. Otherwise the lengths and then each element must match exactly
        /// under double !=, so {1.0, 2.0} against {1.0, 2.0000001} is false, and an array
        /// containing NaN never matches, not even itself.
        /// </summary>
        public bool EqualsArrayValues(double[] values)
        {
            if (m_arrayValues == null && values == null)
                return true;
            if (m_arrayValues == null || values == null)
                return false;
            if (m_arrayValues.Length != values.Length)
                return false;
            for (int i = 0; i < m_arrayValues.Length; ++i)
            {
                if (m_arrayValues[i] != values[i])
                    return false;
            }
            return true;
        }

		// RDB members
        public const int DEFAULT_PRECISION = -1;
        /// <summary>
        /// Bounds that the Precision setter clamps to.
        /// </summary>
        private const int k_precision_min = -1;
        private const int k_precision_max = 8;    // IEEE-754 (IEEE 754r since 2008) specify a max precision of 9 for single-precision and 17 for double-precision

        private DataTypeEnum m_dataType;
        private double[] m_arrayValues;
        /// <summary>
        /// Handles and field type start at -1 until a caller assigns them; their properties carry
        /// XmlIgnore, so none of them is serialized.
        /// </summary>
        private int m_remoteIndex = -1;
        private int m_RDBReadHandle = -1;
        private int m_RDBWriteHandle = -1;
        private int m_RDBWritedEUHandle = -1;
        private ChannelTypeEnum m_RDBChannelType = ChannelTypeEnum.Undefined;
        private int m_RDBFieldType = -1;
        string m_sigLabel = string.Empty;
        private int m_Precision = DEFAULT_PRECISION;
        private string m_stringValue = "";
        private string m_customerName = string.Empty;

        #region Public Property

            #region Model
            [ XmlIgnore ]
            [ MyDisplayName( "RemoteIndex" ) ]
            public virtual int RemoteIndex
            {
                get { return m_remoteIndex; }
                set { m_remoteIndex = value; }
            }
            #endregion

            #region RDB
            [ XmlIgnore ]
            [ Browsable( false ) ]
            public int RDBReadHandle
            {
                get { return m_RDBReadHandle; }
                set { m_RDBReadHandle = value; }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public int RDBWriteHandle
            {
                get { return m_RDBWriteHandle; }
                set { m_RDBWriteHandle = value; }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public int RDBWritedEUHandle
            {
                get { return m_RDBWritedEUHandle; }
                set { m_RDBWritedEUHandle = value; }
            }
            #endregion

            #region Setting XML
            [ XmlIgnore ]
            [ Category( k_category_Info ) ]
            [ MyDisplayName( "CustomerName" ) ]
            public virtual string CustomerName
            {
                get { return m_customerName; }
                // Stores the value only when Channel.CheckInvalidCustomerName returns null or
                // empty text. Otherwise the assignment is dropped without error and the old name
                // stays. A stored change raises PropertyChanged for CustomerName.
                set
                {
                    if (string.IsNullOrEmpty(Channel.CheckInvalidCustomerName(value)))
                    {
                        SetPropertyField(ref m_customerName, value);
                    }
                }
            }

            [ XmlIgnore ]
            [ ReadOnly( true ) ]
            [ Category( k_category_Info ) ]
            [ MyDisplayName( "ChannelType" ) ]
            public virtual ChannelTypeEnum ChannelType
            {
                get { return m_RDBChannelType; }
                // The event fires only on a real change and after the field is updated, so
                // handlers read the new type.
                set
                {
                    if (m_RDBChannelType != value)
                    {
                        m_RDBChannelType = value;
                        if (RDBChannelTypeChanged != null)
                            RDBChannelTypeChanged(this, EventArgs.Empty);
                    }
                }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public int RDBFieldType
            {
                get { return m_RDBFieldType; }
                set { m_RDBFieldType = value; }
            }

            [ XmlIgnore ]
            [ ReadOnly( true ) ]
            [ MyDisplayName( "SigLabel" ) ]
            public virtual string SigLabel
            {
                get { return m_sigLabel; }
                set { m_sigLabel = value; }
            }

            [ Category( k_category_Misc ) ]
            [ DefaultValue( DEFAULT_PRECISION ) ]
            [ MyDisplayName( "Precision" ) ]
            public virtual int Precision
            {
                get { return m_Precision; }
                // For example, 12 becomes 8, -5 becomes -1, and 3 stays 3.
                set
                {
                    // -1 : default precision
                    // 0~8 : accurate value
                    m_Precision = Math.Min(k_precision_max, Math.Max(k_precision_min, value));
                }
            }
            #endregion

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public double[] ArrayValues
            {
                get { return m_arrayValues; }
                set { m_arrayValues = value; }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public DataTypeEnum DataType
            {
                get { return m_dataType; }
                set { m_dataType = value; }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public double DoubleValue
            {
                // Tries the integer container first, then the unsigned one, then the float one,
                // widening integer values to double.
                get
                {
                    if (IntValue != null)
                        return IntValue.Value;
                    if (UIntValue != null)
                        return UIntValue.Value;
                    return FloatValue.Value;
                }
                // The cast to Int64 truncates toward zero, so 2.9 is stored as 2 and -2.9 as -2 in
                // an integer container. When no typed container matches, the assignment does
                // nothing.
                set
                {
                    if (IntValue != null)
                        IntValue.Value = (Int64)value;
                    else if (UIntValue != null)
                        UIntValue.Value = (UInt64)value;
                    else if (FloatValue != null)
                        FloatValue.Value = value;
                }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public string StringValue
            {
                get { return m_stringValue; }
                set { m_stringValue = value; }
            }

            [ XmlIgnore ]
            [ Browsable( false ) ]
            public string[] LinkedName { get; set; }
        #endregion
    }
}

/*
 * Holds one mapping between a channel name and a remote variable: its name, type, starting index,
 * length and shape. It is serialized to XML under one-letter element names and shown in a property
 * grid. Setting ModelDataType picks the kind of zero-valued container behind BaseValue, which
 * FloatValue, IntValue and UIntValue expose by type test. When the instance is a MapInfo, a change
 * of ChannelName also refreshes channel type, customer name and MapStatus from RDB lookups, so
 * constructors and Clone set those off as well. Compare checks fields in a fixed order and can
 * skip the ones flagged as file data, while CompareTo orders maps by channel name.
 */
using TorveVia.Implementation.TestBench;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Model
{
    /// <summary>Remote Initializatino File entity.</summary>
    [ Serializable ]    // has to be serializable for Windows Application State
    [ DefaultProperty( "Name" ) ]
    [ TypeConverter( typeof( LocalizableDefinitionOrderTypeConverterConverter<Model.Properties.Resources> ) ) ]
    public class Map : IComparable, INotifyPropertyChanged
    {
        /// <summary>
        /// Category names that group properties in the property grid; the Info and Limit ones are
        /// used by the derived setting classes.
        /// </summary>
        internal const string k_category_ADXPRTS = "AD-XPRTS";
        internal const string k_category_Info = "Information";
        internal const string k_category_Limit = "Limit";
        internal const string k_category_Misc = "Misc";
        #region for INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns and raises PropertyChanged only when the new value differs under the type's
        /// default equality comparer, so assigning the same value twice raises at most one event.
        /// The property name comes from the calling member unless passed explicitly.
        /// </summary>
        protected void SetPropertyField<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// Channel name defined in AD-XPRTS(ADRDB)
        /// Empty: defined channel is not exist in AD-XPRTS(ADRDB)
        /// </summary>
        private string _channelName = string.Empty;

        /// <summary>
        /// Shape text read by GetX, GetY and GetArrayElements. It carries XmlIgnore, so after an
        /// XML load it stays empty until something sets it; Clone copies it.
        /// </summary>
        [ XmlIgnore ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ MyDisplayName( "Dimensions" ) ]
        public string Dimensions { get; set; } = string.Empty;

        [ XmlIgnore ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ MyDisplayName( "ArrayIndex" ) ]
        public string ArrayIndex { get; set; } = string.Empty;

        /// <summary>
        /// Backing text for ModelDataType; the setter derives SimDataType and BaseValue from it.
        /// </summary>
        private string _modelDataType = string.Empty;

        /// <summary>Map constructor.</summary>
        public Map()
        {
            // Every value goes through the property setters. ChannelName "" equals the initial
            // field, so no RDB lookup happens. ModelDataType "" does not parse, which leaves
            // SimDataType as Null and a float container holding 0.0.
            ChannelName = "";
            Name = "";
            Type = eRemoteType.None;
            StartingIndex = 0;
            Length = 1;
            TimeHistory = false;
            MapStatus = MapStatusEnum.None;
            ModelDataType = "";
        }

        /// <summary>
        /// Copies through Clone and therefore through the same setters, so when the object being
        /// built is a MapInfo the ChannelName assignment runs its RDB lookups.
        /// </summary>
        public Map(Map map) { Clone(map); }

        public Map( string channelName, string remoteName, eRemoteType remoteType, int remoteStartingIndex, int remoteLength, bool timeHistory, MapStatusEnum mapStatus, string modelDataType = "" )
        {
            // ChannelName is assigned before MapStatus, so for a MapInfo the status set by the RDB
            // check is then replaced by the mapStatus argument.
            ChannelName = channelName;
            Name = remoteName;
            Type = remoteType;
            StartingIndex = remoteStartingIndex;
            Length = remoteLength;
            TimeHistory = timeHistory;
            MapStatus = mapStatus;
            ModelDataType = modelDataType;
        }

        /// <summary>
        /// Of the shown code, CheckChannelExist moves a map between None, Connected and RDBErr
        /// only, and SettingInfo.CompareToDefault between None and Defined only.
        /// </summary>
        public enum MapStatusEnum
        {
            None,
            Defined,    // channel was defined in an initialization file, but it doesn't assign its CTP channel
            Connected,  // channel has been initialized with its CTP channel
            ModelErr,   // channel model error
            RDBErr,     // initialized with its CTP channel, but RDB does not contain it anymore
            Excluded,   // left out of the port's variable list (TorveVia 025)

            // the states the ZenreLor driver (062) gives its IndiCom mappings: not checked yet, IndiCom channel
            // only written, mapped
            NOT_CHECKED,
            INDIWRONLY,
            OK,
        }

        /// <summary>
        /// The values are distinct powers of two, so a bitwise combination of them cannot equal any
        /// single value.
        /// </summary>
        public enum eRemoteType
        {
            None = 0,
            Signal = 1,
            Parameter = 2,
            SystemGet = 4,
            SystemSet = 8
        }

        /// <summary>
        /// Copies through the property setters with ChannelName first. For a MapInfo that starts
        /// the RDB refresh, and the copied MapStatus below then replaces the status it set. Setting
        /// ModelDataType gives the target a new zero-valued container instead of the source's, so
        /// the held value is not carried over here; MapInfo.Clone copies DoubleValue afterwards.
        /// </summary>
        internal void Clone(Map map)
        {
            ChannelName     = map.ChannelName;
            Name            = map.Name;
            Type            = map.Type;
            StartingIndex   = map.StartingIndex;
            Length          = map.Length;
            TimeHistory     = map.TimeHistory;
            MapStatus       = map.MapStatus;
            ModelDataType   = map.ModelDataType;
            Dimensions      = map.Dimensions;
            ArrayIndex      = map.ArrayIndex;
        }

        /// <summary>
        /// Returns false at the first differing field in the order shown. Names, Type,
        /// StartingIndex, Length and TimeHistory are always compared. With ignoreFile true,
        /// MapStatus, ModelDataType, Dimensions and ArrayIndex are skipped.
        /// </summary>
        protected bool Compare(Map map, bool ignoreFile)
        {
            bool isSame = true;

            if (ChannelName != map.ChannelName)
                isSame = false;
            else if (Name != map.Name)
                isSame = false;
            else if (Type != map.Type)
                isSame = false;
            else if (StartingIndex != map.StartingIndex)
                isSame = false;
            else if (Length != map.Length)
                isSame = false;
            else if (TimeHistory != map.TimeHistory)
                isSame = false;
            else if (MapStatus != map.MapStatus && !ignoreFile)
                isSame = false;
            else if (ModelDataType != map.ModelDataType && !ignoreFile)
                isSame = false;
            else if( Dimensions != map.Dimensions && !ignoreFile )
                isSame = false;
            else if( ArrayIndex != map.ArrayIndex && !ignoreFile )
                isSame = false;
            return isSame;
        }

        /// <summary>
        /// Only a non-empty name is looked up: a result of ImportedAPI.RDB.GetChannelType above -1
        /// marks the map Connected, and any other result marks it RDBErr. An empty name resets
        /// Connected or RDBErr to None and leaves other statuses, such as Defined or ModelErr, as
        /// they are.
        /// </summary>
        public void CheckChannelExist(string channelName)
        {
            if (!string.IsNullOrEmpty(channelName))
            {
                if (ImportedAPI.RDB.GetChannelType(channelName) > -1)
                    MapStatus = MapStatusEnum.Connected;
                else
                    MapStatus = MapStatusEnum.RDBErr;
            }
            else
            {
                if ((MapStatus == MapStatusEnum.Connected) || (MapStatus == MapStatusEnum.RDBErr))
                    MapStatus = MapStatusEnum.None;
            }
        }

        #region IComparable members
        /// <summary>
        /// Orders by ChannelName alone, using the current culture's string comparison, so two maps
        /// with the same channel name but different remote names sort as equal. Any argument that
        /// is not a Map, null included, raises ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Map)
            {
                Map map = (Map)obj;
                return ChannelName.CompareTo(map.ChannelName);
            }
            throw new ArgumentException("Object is not a Map");
        }
        #endregion

        /// <summary>
        /// Returns 1 when Dimensions matches the vector pattern. Otherwise it returns the named
        /// group "x" of the matrix pattern, or -1 when neither matches, as with the empty default.
        /// GetY follows the same order with group "y".
        /// </summary>
        public int GetX()
        {
            int x = -1;
            Match m = ModelBasicInfo.k_regexVector.Match(Dimensions);
            if(m.Success)
            {
                // vector
                x = 1;
            }
            else
            {
                m = ModelBasicInfo.k_regexMatrix.Match(Dimensions);
                if (m.Success)
                {
                    // matrix
                    x = int.Parse(m.Groups["x"].Value);
                }
            }
            return x;
        }

        public int GetY()
        {
            int y = -1;
            Match m = ModelBasicInfo.k_regexVector.Match(Dimensions);
            if (m.Success)
            {
                // vector
                y = 1;
            }
            else
            {
                m = ModelBasicInfo.k_regexMatrix.Match(Dimensions);
                if (m.Success)
                {
                    // matrix
                    y = int.Parse(m.Groups["y"].Value);
                }
            }
            return y;
        }

        /// <summary>
        /// Treats every run of decimal digits in Dimensions as one element, whatever separates
        /// them: "[3x4]" gives {3, 4}. Returns null, not an empty array, when there are no digits.
        /// A run too large for int fails TryParse and leaves 0 in its slot.
        /// </summary>
        public int[] GetArrayElements()
        {
            int[] results = null;
            MatchCollection m = k_regexElements.Matches(Dimensions);
            if(m.Count>0)
            {
                results = new int[m.Count];
                for (int i = 0; i < m.Count; i++)
                    int.TryParse(m[i].Value, out results[i]);
            }
            return results;
        }

        /// <summary>
        /// Multiplies the elements in a long, so 100000 × 100000 fits where an int product would
        /// overflow. "[3x4]" gives 12, text without digits gives 0, and any 0 element, including
        /// one that failed to parse, makes the size 0.
        /// </summary>
        public long GetArraySize()
        {
            int[] results = GetArrayElements();
            if (results == null)
                return 0;
            long r = 1;
            foreach (int i in results)
                r *= i;
            return r;
        }

        /// <summary>
        /// Serialized as element "l"; renaming any of these one-letter element names stops existing
        /// XML from loading into the property.
        /// </summary>
        [ XmlElement( ElementName = "l" ) ]
        [ DefaultValue( "" ) ]
        [ MyDisplayName( "ChannelName" ) ]
        public virtual string ChannelName
        {
            get { return _channelName; }
            // Acts only on an actual change. For a MapInfo it then sets ChannelType to
            // VirtualOutput, which raises RDBChannelTypeChanged if the type was different. It
            // stores the result of AkaManager.GetCustomerNameFromRDB if the CustomerName setter
            // accepts it, then sets MapStatus through CheckChannelExist. For a plain Map only the
            // name changes.
            set
            {
                if (_channelName != value)
                {
                    _channelName = value;
                    if (this is MapInfo)
                    {
                        ((MapInfo)this).ChannelType = ChannelTypeEnum.VirtualOutput;
                        ((MapInfo)this).CustomerName = AkaManager.GetCustomerNameFromRDB(_channelName);
                        CheckChannelExist(_channelName);
                    }
                }
            }
        }

        [ XmlElement( ElementName = "r" ) ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ DefaultValue( "" ) ]
        [ MyDisplayName( "Name" ) ]
        public string Name { get; set; }

        [ XmlElement( ElementName = "t" ) ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ DefaultValue( eRemoteType.None ) ]
        [ MyDisplayName( "Type" ) ]
        public eRemoteType Type { get; set; }

        [ XmlElement( ElementName = "i" ) ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ DefaultValue( 0 ) ]
        [ Browsable( false ) ]
        [ MyDisplayName( "StartingIndex" ) ]
        public int StartingIndex { get; set; }

        [ XmlElement( ElementName = "s" ) ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ DefaultValue( 1 ) ]
        [ Browsable( false ) ]
        [ MyDisplayName( "Length" ) ]
        public int Length { get; set; }

        /// <summary>
        /// Overridden in SettingInfoRealSysGet only to hide it from the grid.
        /// </summary>
        [ XmlElement( ElementName = "h" ) ]
        [ Category( k_category_Misc ) ]
        [ DefaultValue( false ) ]
        [ MyDisplayName( "TimeHistory" ) ]
        public virtual bool TimeHistory { get; set; }

        /// <summary>
        /// Not serialized, so after an XML load it stays None until CheckChannelExist,
        /// CompareToDefault or a caller sets it.
        /// </summary>
        [ XmlIgnore ]
        [ DefaultValue( MapStatusEnum.None ) ]
        [ MyDisplayName( "MapStatus" ) ]
        public virtual MapStatusEnum MapStatus { get; set; }

        [ XmlIgnore ]
        [ ReadOnly( true ) ]
        [ Category( k_category_ADXPRTS ) ]
        [ Browsable( true ) ]
        [ MyDisplayName( "ModelDataType" ) ]
        public string ModelDataType
        {
            get { return _modelDataType; }
            // Every assignment, even of the same text, replaces BaseValue with a new zero
            // container. SS_INT64 gets an integer container, SS_UINT64 an unsigned one, and every
            // other parsed type a float one. Text that does not parse as a SimDataType sets
            // SimDataType to Null and also gets a float container.
            set
            {
                _modelDataType = value;
                if (Enum.TryParse(value, out ModelBasicInfo.SimDataType result))
                {
                    _simDataType = result;
                    switch(_simDataType)
                    {
                        case ModelBasicInfo.SimDataType.SS_INT64:
                            BaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.IntValue(0L);
                            break;
                        case ModelBasicInfo.SimDataType.SS_UINT64:
                            BaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.UintValue(0UL);
                            break;
                        default:
                            BaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.FloatValue(0.0);
                            break;
                    }
                }
                else
                {
                    _simDataType = ModelBasicInfo.SimDataType.Null;
                    BaseValue = new TorveVia.Implementation.TestBench.Common.ValueContainer.FloatValue(0.0);
                }
            }
        }

        private ModelBasicInfo.SimDataType _simDataType;
        [ XmlIgnore ]
        [ DefaultValue( ModelBasicInfo.SimDataType.Null ) ]
        [ Browsable( false ) ]
        [ MyDisplayName( "SimDataType" ) ]
        public ModelBasicInfo.SimDataType SimDataType
        {
            get { return _simDataType; }
        }

        /// <summary>
        /// Set only by the ModelDataType setter, which every constructor reaches, so it is not null
        /// once construction finishes.
        /// </summary>
        [ XmlIgnore ]
        [ Browsable( false ) ]
        public TorveVia.Interface.Common.ValueContainer.IBaseValue BaseValue { get; private set; }

        /// <summary>
        /// Each typed view casts BaseValue with as and returns null when the container is not of
        /// that kind; MapInfo.DoubleValue uses this to pick which one to read or write.
        /// </summary>
        [ XmlIgnore ]
        [ Browsable( false ) ]
        public TorveVia.Interface.Common.ValueContainer.IFloatValue FloatValue { get { return BaseValue as TorveVia.Interface.Common.ValueContainer.IFloatValue; } }

        [ XmlIgnore ]
        [ Browsable( false ) ]
        public TorveVia.Interface.Common.ValueContainer.IIntValue IntValue { get { return BaseValue as TorveVia.Interface.Common.ValueContainer.IIntValue; } }

        [ XmlIgnore ]
        [ Browsable( false ) ]
        public TorveVia.Interface.Common.ValueContainer.IUintValue UIntValue { get { return BaseValue as TorveVia.Interface.Common.ValueContainer.IUintValue; } }

        /// <summary>
        /// True only for a length of exactly 1, the value the parameterless constructor sets.
        /// </summary>
        [ XmlIgnore ]
        [ Browsable( false ) ]
        public bool IsScalar { get { return Length == 1; } }

        /// <summary>
        /// Static, so one instance serves every map for GetArrayElements.
        /// </summary>
        private static Regex k_regexElements = new Regex(@"\d+");
    }
}

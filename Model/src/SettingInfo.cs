/*
 * Adds a channel's user-editable settings to MapInfo: unit, engineering-unit range, alias,
 * description, persistence, and four limit thresholds each with an action. Constructors that start
 * empty or from a map reset these through SetDefaultValues, while the copy constructor clones
 * them. CompareToDefault checks an instance against a freshly built default and moves MapStatus
 * between None and Defined accordingly. The derived classes at the end add no data; their
 * overrides exist only to hide properties from the data grid with Browsable(false).
 */
using Model.Properties;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace Model
{
    /// <summary>User setting Map Information entity.</summary>
    public class SettingInfo : MapInfo
    {
        private string _alias = string.Empty;
        private string _description = string.Empty;

        /// <summary>SettingMap constructor.</summary>
        public SettingInfo() { SetDefaultValues(); }
        
        /// <summary>
        /// SetDefaultValues runs after the whole base chain, so any of these settings written
        /// during it is reset to its default. This includes the Alias looked up when Map.Clone
        /// assigned ChannelName.
        /// </summary>
        public SettingInfo( Map map ) : base(map){ SetDefaultValues(); }
        public SettingInfo( MapInfo map ) : base(map) { SetDefaultValues(); }
        /// <summary>
        /// Goes through the parameterless MapInfo and Map constructors and then copies every field.
        /// SetDefaultValues is not called, because Clone assigns every setting it would reset.
        /// </summary>
        public SettingInfo( SettingInfo info ) { Clone(info); }
		
		public SettingInfo( string driverName,
                            string channelName,
                            string remoteName,
                            eRemoteType remoteType,
                            int remoteStartingIndex,
                            int remoteLength,
                            bool timeHistory,
                            MapStatusEnum mapStatus,
                            string modelDataType)
        : base( channelName, remoteName, remoteType, remoteStartingIndex, remoteLength, timeHistory, mapStatus, modelDataType)
		{
            SetDefaultValues();
			// Set after SetDefaultValues, which would otherwise blank it.
			DriverName = driverName;
		}

        /// <summary>
        /// Both start at -1 until a caller assigns them; neither is serialized.
        /// </summary>
        [ XmlIgnore ]
        [ Browsable( false ) ]
        public int LimitStatusHandle { get; set; } = -1;
        [ XmlIgnore ]
        [ Browsable( false ) ]
        public int LimitStatusFieldType { get; set; } = -1;

        #region Public Properties
        [ XmlElement( ElementName = "l" ) ]
        [ Category( k_category_Info ) ]
        [ Editor( typeof( SelectiTestChannelEditor ), typeof( UITypeEditor ) ) ]
        [ MyDisplayName( "ChannelName" ) ]
        public override string ChannelName
        {
            get { return base.ChannelName; }
            set
            {
                // Unlike the base setter, the alias lookup here runs on every assignment, even
                // when the name is unchanged. The alias from AliasManager.GetAliasFromRDB is kept
                // only if Channel.CheckAlias accepts it.
                base.ChannelName = value;
                Alias = AliasManager.GetAliasFromRDB(base.ChannelName);
            }
        }

        [ XmlIgnore ]
        [ DefaultValue("") ]
        [ MyDisplayName( "DriverName" ) ]
        public virtual string DriverName { get; set; }

        [ Category( k_category_Misc ) ]
        [ DefaultValue( "" ) ]
        [ MyDisplayName( "Unit" ) ]
        public virtual string Unit { get; set; }

        [ Category( k_category_Misc ) ]
        [ DefaultValue( 0.0 ) ]
        [ MyDisplayName( "HighEU" ) ]
        public virtual double HighEU { get; set; }

        [ Category( k_category_Misc ) ]
        [ DefaultValue( 0.0 ) ]
        [ MyDisplayName( "LowEU" ) ]
        public virtual double LowEU { get; set; }

        [ Category( k_category_Misc ) ]
        [ DefaultValue( "" ) ]
        [ Browsable( false ) ]
        public virtual string InitialString { get; set; }

        [ Category( k_category_Info ) ]
        [ DefaultValue( "" ) ]
        [ MyDisplayName( "Alias" ) ]
        public virtual string Alias
        {
            get { return _alias; }
            set
            {
                // Kept only when Channel.CheckAlias returns null or empty text; a rejected value
                // silently leaves the previous alias.
                if (string.IsNullOrEmpty(Channel.CheckAlias(value)))
                    _alias = value;
            }
        }

        [ Category( k_category_Info ) ]
        [ DefaultValue( "" ) ]
        [ MyDisplayName( "Description" ) ]
        public virtual string Description
        {
            get { return _description; }
            set
            {
                // Same rule as Alias, using Channel.CheckDescription.
                if (string.IsNullOrEmpty(Channel.CheckDescription(value)))
                    _description = value;
            }
        }

        [ XmlIgnore ]
        [ Category( k_category_Misc ) ]
        [ DefaultValue( false ) ]
        [ MyDisplayName( "PersistentValue" ) ]
        public virtual bool PersistentValue { get; set; }

        /// <summary>
        /// Limit settings; LimitActive and the four thresholds default to false and 0.0, and each
        /// action name uses ProcedureNameConverter.
        /// </summary>
        [ Category( k_category_Limit ) ]
        [ DefaultValue( false ) ]
        [ MyDisplayName( "LimitActive" ) ]
        public virtual bool LimitActive { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( 0.0 ) ]
        [ MyDisplayName( "HighLimit" ) ]
        public virtual double HighLimit { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( 0.0 ) ]
        [ MyDisplayName( "HighWarning" ) ]
        public virtual double HighWarning { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( 0.0 ) ]
        [ MyDisplayName( "LowWarning" ) ]
        public virtual double LowWarning { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( 0.0 ) ]
        [ MyDisplayName( "LowLimit" ) ]
        public virtual double LowLimit { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( "" ) ]
        [ TypeConverter( typeof( ProcedureNameConverter ) ) ]
        public virtual string HighLimitAction { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( "" ) ]
        [ TypeConverter( typeof( ProcedureNameConverter ) ) ]
        public virtual string HighWarningAction { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( "" ) ]
        [ TypeConverter( typeof( ProcedureNameConverter ) ) ]
        public virtual string LowWarningAction { get; set; }

        [ Category( k_category_Limit ) ]
        [ DefaultValue( "" ) ]
        [ TypeConverter( typeof( ProcedureNameConverter ) ) ]
        public virtual string LowLimitAction { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds a default SettingInfo and compares this instance against it. With ignoreFile true
        /// the default first takes this object's Name, Length, StartingIndex, Type and SigLabel, so
        /// those never count as a difference. A non-empty ChannelName, TimeHistory, Precision and
        /// the user settings still do. A difference moves None to Defined, and no difference moves
        /// Defined back to None; other statuses are left alone. Example: with only LimitActive set
        /// true and status None, it returns true and the status becomes Defined.
        /// </summary>
        public bool CompareToDefault( bool ignoreFile )
        {
            bool e = false;

            SettingInfo defaultInfo;
            defaultInfo = new SettingInfo();
            if (ignoreFile)
            {
                defaultInfo.Name            = Name;
                defaultInfo.Length          = Length;
                defaultInfo.StartingIndex   = StartingIndex;
                defaultInfo.Type            = Type;
                defaultInfo.SigLabel        = SigLabel;
            }

            e = !Compare(defaultInfo, ignoreFile);

            if (e == true && MapStatus == MapStatusEnum.None)
                MapStatus = MapStatusEnum.Defined;
            else if (e == false && MapStatus == MapStatusEnum.Defined)
                MapStatus = MapStatusEnum.None;

            return e;
        }

        public void Clone( SettingInfo info )
		{
            // base.Clone goes first because the ChannelName it sets makes the override look up an
            // alias, which the later Alias line replaces with the source's alias if CheckAlias
            // accepts it.
            base.Clone(info);
            DriverName              = info.DriverName;
            Unit                    = info.Unit;
            LowEU                   = info.LowEU;
            HighEU                  = info.HighEU;
            InitialString           = info.InitialString;
            Alias                   = info.Alias;
            Description             = info.Description;
            PersistentValue         = info.PersistentValue;
            LimitActive             = info.LimitActive;
            LowLimitAction          = info.LowLimitAction;
            LowWarningAction        = info.LowWarningAction;
            HighWarningAction       = info.HighWarningAction;
            HighLimitAction         = info.HighLimitAction;
            LowLimit                = info.LowLimit;
            LowWarning              = info.LowWarning;
            HighWarning             = info.HighWarning;
            HighLimit               = info.HighLimit;
		}

        public bool Compare( SettingInfo info, bool ignoreFile )
        {
            // Runs the MapInfo and Map checks first and returns on their first difference. Here
            // ignoreFile skips only DriverName and Alias; every other setting always counts, with
            // doubles compared exactly.
            bool isSame = base.Compare(info, ignoreFile);
            if (!isSame)
                return isSame;
            if( DriverName != info.DriverName && !ignoreFile )
                isSame = false;
            else if( Unit != info.Unit )
                isSame = false;
            else if( LowEU != info.LowEU )
                isSame = false;
            else if( HighEU != info.HighEU )
                isSame = false;
            else if( InitialString != info.InitialString )
                isSame = false;
            else if( Alias != info.Alias && !ignoreFile )
                isSame = false;
            else if( Description != info.Description )
                isSame = false;
            else if( PersistentValue != info.PersistentValue )
                isSame = false;
            else if( LimitActive != info.LimitActive )
                isSame = false;
            else if( LowLimitAction != info.LowLimitAction )
                isSame = false;
            else if( LowWarningAction != info.LowWarningAction )
                isSame = false;
            else if( HighWarningAction != info.HighWarningAction )
                isSame = false;
            else if( HighLimitAction != info.HighLimitAction )
                isSame = false;
            else if( LowLimit != info.LowLimit )
                isSame = false;
            else if( LowWarning != info.LowWarning )
                isSame = false;
            else if( HighWarning != info.HighWarning )
                isSame = false;
            else if( HighLimit != info.HighLimit )
                isSame = false;
            return isSame;
        }
        #endregion

        #region Default value
        private void SetDefaultValues() 
        {
            // Called by the constructors that start empty or from a Map or MapInfo, not by the
            // SettingInfo copy constructor.
            DriverName = string.Empty;
            Unit = string.Empty;
            LowEU = 0.0;
            HighEU = 0.0;
            InitialString = string.Empty;
            Alias = string.Empty;
            Description = string.Empty;
            PersistentValue = false;
            LimitActive = false;
            LowLimitAction = string.Empty;
            LowWarningAction = string.Empty;
            HighWarningAction = string.Empty;
            HighLimitAction = string.Empty;
            LowLimit = 0.0;
            LowWarning = 0.0;
            HighWarning = 0.0;
            HighLimit = 0.0;
        }
        #endregion
    }
    #region SettingInfo - for datagridview

    /// <summary> Prop \ParameterScalar will have the following setting fields </summary>
    public class SettingInfoProp : SettingInfo
    {
        public SettingInfoProp() { }
        public SettingInfoProp( Map map ) : base( map ) { }
        public SettingInfoProp( MapInfo mapInfo ) : base( mapInfo ) { }
        /// <summary>
        /// Chains to the SettingInfo copy constructor, so every setting is copied, whereas the Map
        /// and MapInfo overloads reset the settings to defaults.
        /// </summary>
        public SettingInfoProp( SettingInfo settingInfo ) : base( settingInfo ) { }
        public SettingInfoProp( SettingInfoProp settingInfoProp ) : base( settingInfoProp ) { }

        #region DataGridview visibility
        /// <summary>
        /// Each override only delegates to the base and adds Browsable(false), hiding RemoteIndex,
        /// MapStatus, DriverName and SigLabel from the grid.
        /// </summary>
        [ Browsable( false ) ]
        public override int RemoteIndex { get => base.RemoteIndex; set => base.RemoteIndex = value; }
        [ Browsable( false ) ]
        public override MapStatusEnum MapStatus { get => base.MapStatus; set => base.MapStatus = value; }
        [ Browsable( false ) ]
        public override string DriverName { get => base.DriverName; set => base.DriverName = value; }
        [ Browsable( false ) ]
        public override string SigLabel { get => base.SigLabel; set => base.SigLabel = value; }
        #endregion
    }

    /// <summary> Setting fea/its_parameter_real will have the following setting fields </summary>
    public class SettingInfoReal : SettingInfoProp
    {
        public SettingInfoReal() { }
        public SettingInfoReal( Map map ) : base( map ) { }
        public SettingInfoReal( MapInfo map ) : base( map ) { }
        /// <summary>
        /// Passes through SettingInfoProp to the SettingInfo copy constructor, so all settings are
        /// copied.
        /// </summary>
        public SettingInfoReal( SettingInfo info ) : base( info ) { }

        #region DataGridview visibility
        /// <summary>
        /// Also hides InitialString from the grid.
        /// </summary>
        [ Browsable( false ) ]
        public override string InitialString { get => base.InitialString; set => base.InitialString = value; }
        #endregion
    }

    /// <summary> Setting fea/its_signal_real will have the following setting fields </summary>
    public class SettingInfoRealSignal : SettingInfoReal
    {
        public SettingInfoRealSignal() { }
        public SettingInfoRealSignal( Map map ) : base( map ) { }
        public SettingInfoRealSignal( MapInfo map ) : base( map ) { }
        public SettingInfoRealSignal( SettingInfo info ) : base( info ) { }

        #region DataGridview visibility
        /// <summary>
        /// Hides PersistentValue from the grid.
        /// </summary>
        [ Browsable( false ) ]
        public override bool PersistentValue { get => base.PersistentValue; set => base.PersistentValue = value; }
        #endregion
    }

    /// <summary> Setting fea/its_read_only_real will have the following setting fields </summary>
    public class SettingInfoRealSysGet : SettingInfoReal
    {
        public SettingInfoRealSysGet() { }
        public SettingInfoRealSysGet( Map map ) : base( map ) { }
        public SettingInfoRealSysGet( MapInfo map ) : base( map ) { }
        public SettingInfoRealSysGet( SettingInfo info ) : base( info ) { }

        #region DataGridview visibility
        /// <summary>
        /// Hides PersistentValue and TimeHistory from the grid.
        /// </summary>
        [ Browsable( false ) ]
        public override bool PersistentValue { get => base.PersistentValue; set => base.PersistentValue = value; }
        [ Browsable( false ) ]
        public override bool TimeHistory { get => base.TimeHistory; set => base.TimeHistory = value; }
        #endregion
    }

    #endregion
}

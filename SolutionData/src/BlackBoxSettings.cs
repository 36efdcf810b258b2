/*
 * Keeps the black box and cyclic analysis recording settings and moves them to and from the INI
 * file. Every property setter records an UndoPropertyChange in the instance's own UndoManager
 * before raising the change notification, so IsDirty is simply the undo manager's dirty flag. Load
 * reads each entry through the reflection-based ReadWrite overloads and then clears the undo
 * history those property sets left behind. Save runs Validate first and writes nothing unless
 * every checked range passes. Find and FindHelper search, or replace in, the text form of four
 * numeric settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Console.Shared;

using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace SolutionData
{
    public class BlackBoxSettings : INotifyPropertyChangedImpl
    {
        /// <summary>
        /// Owned by this instance; the collection wrapper exposes it as its own UndoManager, and
        /// Load clears it after reading.
        /// </summary>
        private readonly UndoManager _UndoManager = new UndoManager();
        public UndoManager UndoManager { get { return _UndoManager; } }

        public bool IsDirty
        {
            get { return UndoManager.IsDirty; }
            set { UndoManager.IsDirty = value; }
        }

        bool _bLogOnLimitViolation = false;
        public bool LogOnLimitViolation
        {
            get { return _bLogOnLimitViolation; }
            set
            {
                // Assigning the current value is ignored, so no empty undo entry or notification
                // is produced.
                if( value != _bLogOnLimitViolation )
                {
                    var undo = new UndoPropertyChange(this, "LogOnLimitViolation", _bLogOnLimitViolation, value);
                    _bLogOnLimitViolation = value;
                    UndoManager.Add(undo);

                    NotifyPropertyChanged( "LogOnLimitViolation" );
                }
            }
        }
        
        /// <summary>
        /// Range limits used by Validate; the _1KHZ variants replace the general ones when Rate is
        /// exactly 1000.
        /// </summary>
        public const float MIN_PRETRIG_TIME_SECS = 1.0F;
        public const float MAX_TRIG_TIME_SECS = 3600.0F;
        public const float MAX_TRIG_TIME_SECS_1KHZ = 60.0F;
        public const int MAX_FILE_SIZE_MINS = 60;//   3600000 file NMS
        public const int MAX_FILE_SIZE_MINS_1KHZ = 2;// 120000 file NMS

        float _PreTriggerTime = 30.0F;
        public float PreTriggerTime
        {
            get { return _PreTriggerTime; }
            set 
            {
                // There is no equality check here, so assigning the same value still adds an undo
                // entry and raises the notification.
                var undo = new UndoPropertyChange(this, "PreTriggerTime", _PreTriggerTime, value);
                _PreTriggerTime = value;
                UndoManager.Add(undo);

                NotifyPropertyChanged( "PreTriggerTime" );
            }
        }
        
        float _PostTriggerTime = 0.0F;
        public float PostTriggerTime
        {
            get { return _PostTriggerTime; }
            set 
            {
                var undo = new UndoPropertyChange(this, "PostTriggerTime", _PostTriggerTime, value);
                _PostTriggerTime = value;
                UndoManager.Add(undo);

                NotifyPropertyChanged( "PostTriggerTime" );
            }
        }
                
        public int _FileSizeMinutes = 0;
        public int FileSizeMinutes
        {
            get { return _FileSizeMinutes; }
            set 
            {
                var undo = new UndoPropertyChange(this, "FileSizeMinutes", _FileSizeMinutes, value);
                _FileSizeMinutes = value;
                UndoManager.Add(undo);

                NotifyPropertyChanged( "FileSizeMinutes" );
            }
        }

        bool _AutoSave = false;
        public bool AutoSave
        {
            get { return _AutoSave; }
            set 
            {
                if( _AutoSave == value )
                {
                    return;
                }

                var undo = new UndoPropertyChange(this, "AutoSave", _AutoSave, value);
                _AutoSave = value;
                UndoManager.Add(undo);

                NotifyPropertyChanged( "AutoSave" );
            }
        }

	/// <summary>
	/// The desired rate of BlackBox and CRS Cyclic Analysis measurement
	/// </summary>
        int _Rate = 10;
	/// <summary>
	/// Validate compares Rate with 1000 to pick the tighter 1 kHz limits; any other value gets the
	/// general limits.
	/// </summary>
	public int Rate
	{
            get { return _Rate; }
            set 
            {
                var undo = new UndoPropertyChange(this, "Rate", _Rate, value);
                _Rate = value;
                UndoManager.Add(undo);

                NotifyPropertyChanged( "Rate" );
            }
	}

	/// <summary>
	/// Read or write the Setting from the INI file
	/// </summary>

        private void ReadWrite( bool bRead, string sEntry, string sPropertyName, float flDefaultValue )
        {
            // The property is found by name at run time, so a name that matches no public property
            // makes the call do nothing in either direction. Reading sets the value through the
            // property's setter, which adds an undo entry.
            PropertyInfo PI = this.GetType().GetProperty( sPropertyName );
            if( null == PI )
            {
                return;
            }

            if( bRead )
            {
                float flValue = flDefaultValue;
                // The value passed in both preloads flValue and is given as the fallback, read
                // from the empty section name; Serialize passes the current field, so the current
                // value doubles as the default.
                INI.INIReadFloat( "", sEntry, flDefaultValue, ref flValue );
                PI.SetValue( this, flValue );
            }
            else
            {
                // Writing stores the property's ToString text under the same entry name, again
                // with an empty section.
                INI.Write( "", sEntry, PI.GetValue( this ).ToString() );
            }
        }

        private void ReadWrite( bool bRead, string sEntry, string sPropertyName, int iDefaultValue )
        {
            PropertyInfo PI = this.GetType().GetProperty( sPropertyName );
            if( null == PI )
            {
                return;
            }

            if( bRead )
            {
                PI.SetValue( this, INI.ReadLong( sEntry, iDefaultValue ) );
            }
            else
            {
                INI.Write( "", sEntry, PI.GetValue( this ).ToString() );
            }
        }

        private void ReadWrite( bool bRead, string sEntry, string sPropertyName, string sDefaultValue )
        {
            PropertyInfo PI = this.GetType().GetProperty( sPropertyName );
            if( null == PI )
            {
                return;
            }

            if( bRead )
            {
                PI.SetValue( this, INI.Read( sEntry, sDefaultValue ) );
            }
            else
            {
                INI.Write( "", sEntry, PI.GetValue( this ) as string );
            }
        }

        private void ReadWrite( bool bRead, string sEntry, string sPropertyName, bool bDefaultValue )
        {
            PropertyInfo PI = this.GetType().GetProperty( sPropertyName );
            if( null == PI )
            {
                return;
            }

            if( bRead )
            {
                bool bValue = INI.ReadBOOL( sEntry, bDefaultValue );
                PI.SetValue( this, bValue );
            }
            else
            {
                INI.Write( "", sEntry, PI.GetValue( this ).ToString() );
            }
        }

        /// <summary>
        /// Each INI entry is paired with its property, and the field passed as the default picks
        /// the overload by its compile-time type: the two ints use the int overload, the two floats
        /// the float one and the two bools the bool one. The same list drives both reading and
        /// writing, so adding a setting here covers Load and Save together.
        /// </summary>
        void Serialize( bool bRead )
        {
            ReadWrite( bRead, "CRSCyclicTime", "FileSizeMinutes", _FileSizeMinutes );
            ReadWrite( bRead, "BlackBoxPretrigger", "PreTriggerTime", _PreTriggerTime );
            ReadWrite( bRead, "BlackBoxPosttrigger", "PostTriggerTime", _PostTriggerTime );
            ReadWrite( bRead, "SaveBlackbox", "AutoSave", _AutoSave );
            ReadWrite( bRead, "BlackBoxOnLimitViolation", "LogOnLimitViolation", _bLogOnLimitViolation );

            ReadWrite( bRead, "CRSCyclicRate", "Rate", _Rate );
        }

        /// <summary>
        /// Loads the black box settings from ini file.
        /// </summary>
        public void Load()
        {
            // Reading sets every property through its setter, which records undo entries and marks
            // the settings dirty; clearing afterwards makes the freshly loaded state the clean
            // baseline.
            Serialize( true );
            UndoManager.Clear(); // Loaded from system
        }

        /// <summary>
        /// Validates the current BlackBoxSettings
        /// </summary>
        private bool Validate(out string sErrors)
        {
            // Only one group of limits is checked, chosen by LogOnLimitViolation: the trigger
            // times when logging on a violation, otherwise the file size. Each failure appends a
            // line to sErrors, which starts as a newline so the message has a blank line before
            // the list.
            bool bSuccess = true;
            sErrors = "\n";

            if (LogOnLimitViolation)
            {
                // For example, with Rate 1000 the limit is 60 seconds, so a pre-trigger of 120
                // fails while 30 passes; with Rate 10 the limit is 3600.
                float Max_Trig_Time = Rate == 1000 ? MAX_TRIG_TIME_SECS_1KHZ : MAX_TRIG_TIME_SECS;

                    if (PreTriggerTime < MIN_PRETRIG_TIME_SECS || PreTriggerTime > Max_Trig_Time)
                    {
                        sErrors += string.Format("\n" + Resources.ERR_BLACKBOX_PRETRIGGER, MIN_PRETRIG_TIME_SECS, Max_Trig_Time);
                        bSuccess = false;
                    }

                    if (PostTriggerTime < 0 || PostTriggerTime > Max_Trig_Time)
                    {
                        sErrors += string.Format("\n" + Resources.ERR_BLACKBOX_POSTTRIGGER, 0, Max_Trig_Time);
                        bSuccess = false;
                    }
            }
            else
            {
                // For example, FileSizeMinutes 5 fails at Rate 1000, where the limit is 2, but
                // passes at Rate 10, where the limit is 60.
                int Max_File_Mins = Rate == 1000 ? MAX_FILE_SIZE_MINS_1KHZ : MAX_FILE_SIZE_MINS;

                if (FileSizeMinutes < 0 || FileSizeMinutes > Max_File_Mins)
                {
                    sErrors += string.Format("\n" + Resources.ERR_BLACKBOX_FILESIZE, 0, Max_File_Mins);
                    bSuccess = false;
                }
            }

            return bSuccess;
        }
       
        /// <summary>
        /// Save
        /// </summary>
        public bool Save()
        {
            string sErrors;
            // Nothing is written when validation fails; the user sees all collected errors in one
            // message box and the caller gets false.
            if (!Validate(out sErrors))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(Resources.ERR_BLACKBOX_SETTINGS_DETAILS, sErrors), Resources.ERR_BLACKBOX_SETTINGS_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            Serialize(false);
            // Clearing the dirty flag after writing makes the saved state the new baseline in the
            // undo manager.
            IsDirty = false;

            return true;
        }

        public void Find(FindParams Params, List<FindItem> Found)
        {
            // Only these four numeric settings are searchable; the two booleans are not.
            FindHelper(Params, Found, "PostTriggerTime", PostTriggerTime.ToString());
            FindHelper(Params, Found, "PreTriggerTime", PreTriggerTime.ToString());
            FindHelper(Params, Found, "Rate", Rate.ToString());
            FindHelper(Params, Found, "FileSizeMinutes", FileSizeMinutes.ToString());
        }

        public void FindHelper(FindParams Params, List<FindItem> Found, string FieldName, string Value)
        {
            // Each search text is tried against the current Value; after a replacement Value holds
            // the new text, so later search texts in the same call see the replaced string.
            foreach (var st in Params.SearchText)
            {
                List<int> ChanList = Console.Shared.FindHelper.FindChanInLine(Value, st, Params.FindType);
                if (ChanList != null && ChanList.Count > 0)
                {
                    if (Params.IsReplacing)
                    {
                        string sTemp = Value;
                        Console.Shared.FindHelper.ReplaceChanInLine(ref sTemp, st, Params.ReplaceText, ChanList);
                        // The replaced text is converted to the property's type and set through
                        // the property by name.
                        PropertyInfo PI = GetType().GetProperty(FieldName);
                        // Going through the setter records an undo entry and raises the
                        // notification like a user edit, for example "45" becoming 45.0F for
                        // PreTriggerTime; text that cannot be parsed as the property's type makes
                        // ChangeType throw.
                        PI.SetValue(this, Convert.ChangeType(sTemp, PI.PropertyType));
                        Value = sTemp;
                        // The count grows by the number of matches found in this field for this
                        // search text.
                        Params.ReplaceCount += ChanList.Count;
                    }
                    else
                    {
                        FindItem newItem = new FindItem();
                        // No item is attached; the hit is identified only by its matched text and
                        // a Description such as "BlackBoxSettings: Rate".
                        newItem.Item = null;
                        newItem.Text = Value;
                        newItem.Description = GetType().Name + ": " + FieldName;
                        Found.Add(newItem);
                    }
                }
            }
        }
    }
}

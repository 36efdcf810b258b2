/*
 * Holds event-log viewer settings edited in a property grid and stores them in an INI file. The
 * constructor fixes the INI path once, then ReadWrite loads or saves every setting through the
 * string and int ReadWriteProperty overloads and clears the dirty flag. Setters check the new
 * value, store it and mark the object dirty. Count setters throw on values below 1, while channel
 * setters show an error box and keep the old value when a named channel is not a virtual output.
 */
#region using statements
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Console.Shared;

#endregion using statements

namespace Console
{
    class EventSettings
	{
		#region Instance Variables

        /// <summary>
        /// Set by every setter that accepts a value and cleared at the end of ReadWrite, whether it
        /// read or wrote.
        /// </summary>
        private bool _IsDirty;
        internal bool IsDirty { get { return _IsDirty; } }

        private string _INIFilePath; // Path of the INI file to write out to
        /// <summary>
        /// These initial values double as fallbacks on read, because ReadWriteProperty passes the
        /// current field value as the default to INI.Read.
        /// </summary>
        private string _LogPath = "$SUPPORTDIR\\Logs";
        private int _MaxMessageCount = 20;
        private int _SaveFileDuration = 3;

        private string _HeartBeatChannel = "";
        private string _EventCountChannel = "";
        private string _MalformedEventCountChannel = "";

		#endregion 

		#region Constructor(s)

		public EventSettings()
		{
            // _INIFilePath is resolved only here, so every later read and write in ReadWrite
            // targets the file chosen at construction.
            _INIFilePath = INI.Read("dummy", "$SUPPORTDIR\\eventviewer.ini", "");
		}

		#endregion

		#region Property Grid Data

		/// <summary>
		/// On read the current value is the fallback, so a missing key leaves the default in place.
		/// Both directions pass the value through ReplacePathWithMacros, so the field and the file
		/// hold the same macro form.
		/// </summary>
		private void ReadWriteProperty(bool bRead, string sPropertyName, ref string sValue)
        {
            if (bRead)
            {
                sValue = INI.Read(sPropertyName, sValue, _INIFilePath);
                sValue = INI.ReplacePathWithMacros(sValue);
            }
            else
            {
                sValue = INI.ReplacePathWithMacros(sValue);
                INI.Write("", sPropertyName, sValue, _INIFilePath);
            }
        }

        /// <summary>
        /// Integer variant: the value is read with ReadLong (current value as fallback) and written
        /// as its decimal string, with no macro handling.
        /// </summary>
        private void ReadWriteProperty(bool bRead, string sPropertyName, ref int iValue)
        {
            if (bRead)
            {
                iValue = INI.ReadLong(sPropertyName, iValue, _INIFilePath);
            }
            else
            {
                INI.Write("", sPropertyName, iValue.ToString(), _INIFilePath);
            }
        }

        /// <summary>
        /// A null or empty name passes, so a channel can be cleared. A non-empty name that is not a
        /// virtual output makes the method show an error box and return false. The exception is
        /// thrown and caught here only to carry the formatted message.
        /// </summary>
        private bool ValidateChannel(string sChannelName, string sPropertyLabel)
        {
            try
            {
                if (!string.IsNullOrEmpty(sChannelName) && !IsVO(sChannelName))
                    throw new ArgumentException(string.Format(PanelsResources.ERROR_VO_REQUIRED, sPropertyLabel));
            }
            catch (ArgumentException ex)
            {
                XtraMessageBox.Show(ex.Message, AppInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private bool IsVO(string sChannelName)
        {
            // A channel counts as valid only when its type, turned into a name by RDB.GetChanType,
            // equals "Virtual Output" exactly.
            return RDB.GetChanType((int)RDB.GetChannelType(sChannelName)).Equals("Virtual Output");
        }

        /// <summary>
        /// Looks at flag passed in to determine whether to read/write out to the file
        /// </summary>
        /// <param name="bRead">TRUE READ | FALSE WRITE</param>
        public void ReadWrite(bool bRead)
        {
            // Each of the six keys uses the same name in both directions, so saving and then
            // loading gives the same values back.
            ReadWriteProperty(bRead, "logpath", ref _LogPath);
            ReadWriteProperty(bRead, "maxmessagecount", ref _MaxMessageCount);
            ReadWriteProperty(bRead, "savefileduration", ref _SaveFileDuration);

            ReadWriteProperty(bRead, "heartbeatchannel", ref _HeartBeatChannel);
            ReadWriteProperty(bRead, "eventcountchannel", ref _EventCountChannel);
            ReadWriteProperty(bRead, "malformedeventcountchannel", ref _MalformedEventCountChannel);

            // Loading assigns the fields directly, bypassing the setters. Values read from the
            // file are therefore not range-checked or channel-checked, and they don't set the
            // dirty flag.
            _IsDirty = false;
        }

        [Editor(typeof(FolderPathEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "EventLogPath")]
        [DescriptionLocalized(typeof(PanelsResources), "EventLogPath_Desc")]
        [ConsoleBrowsable(true, false)]
        public string LogPath
        {
            get { return _LogPath; }
            set
            {
                _LogPath = value;
                _IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "EventMaxMessageCount")]
        [DescriptionLocalized(typeof(PanelsResources), "EventMaxMessageCount_Desc")]
        [ConsoleBrowsable(true, false)]
        public int MaxMessageCount
        {
            get { return _MaxMessageCount; }
            set
            {
                // For example, 0 or -5 throws and leaves the field and the dirty flag unchanged,
                // while 1 is accepted.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(null, string.Format(PanelsResources.ERROR_REQUIRES_GT0, PanelsResources.EventMaxMessageCount));

                _MaxMessageCount = value;
                _IsDirty = true;
            }
        }

        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "EventSaveFileDuration")]
        [DescriptionLocalized(typeof(PanelsResources), "EventSaveFileDuration_Desc")]
        [ConsoleBrowsable(true, false)]
        public int SaveFileDuration
        {
            get { return _SaveFileDuration; }
            set
            {
                // Same rule as MaxMessageCount: the duration must be at least 1, or the setter
                // throws before anything changes.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(null, string.Format(PanelsResources.ERROR_REQUIRES_GT0, PanelsResources.EventSaveFileDuration));

                _SaveFileDuration = value;
                _IsDirty = true;
            }
        }

        [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "EventHeartBeatChannel")]
        [DescriptionLocalized(typeof(PanelsResources), "EventHeartBeatChannel_Desc")]
        [ConsoleBrowsable(true, false)]
        public string HeartBeatChannel
        {
            get { return _HeartBeatChannel; }
            set
            {
                // A rejected channel returns quietly after the error box, so the previous value
                // stays and IsDirty is not set.
                if (!ValidateChannel(value, PanelsResources.EventHeartBeatChannel))
                    return;

                _HeartBeatChannel = value;
                _IsDirty = true;
            }
        }

        [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "EventCountChannel")]
        [DescriptionLocalized(typeof(PanelsResources), "EventCountChannel_Desc")]
        [ConsoleBrowsable(true, false)]
        public string EventCountChannel
        {
            get { return _EventCountChannel; }
            set
            {
                // Validated the same way as HeartBeatChannel, with this property's own label in
                // the error text.
                if (!ValidateChannel(value, PanelsResources.EventCountChannel))
                    return;

                _EventCountChannel = value;
                _IsDirty = true;
            }
        }

        [Editor(typeof(NumericChannelEditor), typeof(UITypeEditor))]
        [CategoryLocalized(typeof(Resources), "CATEGORY_BEHAVIOR")]
        [DisplayNameLocalized(typeof(PanelsResources), "EventMalformedCountChannel")]
        [DescriptionLocalized(typeof(PanelsResources), "EventMalformedCountChannel_Desc")]
        [ConsoleBrowsable(true, false)]
        public string MalformedEventCountChannel
        {
            get { return _MalformedEventCountChannel;  }
            set
            {
                // Same check again; an empty string clears this channel without showing any
                // message.
                if (!ValidateChannel(value, PanelsResources.EventMalformedCountChannel))
                    return;

                _MalformedEventCountChannel = value;
                _IsDirty = true;
            }
        }

		#endregion
	}
}

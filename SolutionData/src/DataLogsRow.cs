using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace SolutionData
{
    /// <summary>
    /// Represents one line in DataLogs.cfg
    /// </summary>
    public class DataLogsRow : DelimitedFieldRow
    {
        public const char FieldSeparator = '\t'; // Tab

        // I am not outputting this value.  It is not used by the application.  However, it is
        // indirectly used when programatically building DataLogs because this field is used for
        // tracking ModuleSets.
        private string _ModuleID = "";

        /// <summary>
        /// The documented constructor for DataLogsRow objects
        /// </summary>
        /// <param name="Parent">The collection of DataLogsRow objects that this row belongs to.</param>
        /// <param name="Line">A string that contains the data for this row.  Multiple fields should be
        /// separated by the field separator character (\t)</param>
        /// <param name="dirty">When specified as true, this object will be marked as dirty.  This will
        /// cause it to be saved back out to the PAN_AppFiles folder.</param>
        public DataLogsRow(DataLogs Parent,string Line,bool dirty = false)    // Rev 1.28
        {
            this.Parent = Parent;
            // Splitting on tab keeps empty fields, so the field positions used by the properties
            // below stay fixed even when a middle field is blank.
            this._Fields = new List<String>(Line.Split(FieldSeparator));

            // Has no effect, because the IsDirty setter ignores assignments; dirtiness comes only
            // from the undo manager.
            IsDirty = dirty;
        }

        /// <summary>
        /// Gets or sets the DataLogs collection that this DataLogsRow object belongs to.
        /// </summary>
        public DataLogs Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the module ID assigned to this object.  This field is optional.  The
        /// application does not use this feature.  However, some code inside the standard Solutions has
        /// been built assuming that this feature is used so only use this is you want to use that feature.
        /// </summary>
        public string ModuleID { get { return _ModuleID; } set { _ModuleID = value; } }

        /// <summary>
        /// Gets or sets the name of this DataLogsRow object (also the name of the datalog).
        /// </summary>
        public string Name { get { return GetField(0); } set { if (Name != value) { SetField(0, value); NotifyPropertyChanged("Name"); IsDirty = true; } } }

        /// <summary>
        /// Returns true if the specified log type field, which is the second bute polarity field, specifies snapshot mode.
        /// </summary>
        /// <param name="LogType">The log type character, which is the first byte of the second field in the
        /// data log row values.</param>
        /// <returns>True of it is snapshot mode.</returns>
        public static bool IsLogTypeSnapshot(string LogType) { return String.Compare(LogType,"S",true)==0; }

        /// <summary>
        /// Returns true if the specified log type field, which is the second byte polarity field, specifies average mode.
        /// </summary>
        /// <param name="LogType">The log type character, which is the first byte of the second field in the
        /// data log row values.</param>
        /// <returns>True of it is average mode.</returns>
        public static bool IsLogTypeAverage(string LogType) { return String.Compare(LogType,"A",true)==0; }

        /// <summary>
        /// Returns true if the specified log type field, which is the second byte polarity field, specifies transient mode.
        /// </summary>
        /// <param name="LogType">The log type character, which is the first byte of the second field in the
        /// data log row values.</param>
        /// <returns>True of it is transient mode.</returns>
        public static bool IsLogTypeTransient(string LogType) { return String.Compare(LogType,"T",true)==0; }

        /// <summary>
        /// Gets a boolean that is true if the datalog is in snapshot mode.
        /// </summary>
        public bool IsSnapshot { get { return IsLogTypeSnapshot(LogType); } }

        /// <summary>
        /// Gets a boolean that is true if the datalog is in average mode.
        /// </summary>
        public bool IsAverage { get { return IsLogTypeAverage(LogType); } }

        /// <summary>
        /// Gets a boolean that is true if the datalog is in transient mode.
        /// </summary>
        public bool IsTransient { get { return IsLogTypeTransient(LogType); } }


        /// <summary>
        /// Gets or sets the log type character, which is the first byte of the second field in the
        /// data log row values.  This will set the IsDirty flag if the value assigned is set.
        /// </summary>
        public string LogType
        {
            get
            {
                string v = GetField(1);
                // An empty second field yields an empty log type rather than throwing on
                // Substring.
                string ret = v.Length>0 ? v.Substring(0,1) : "";
                // "I" is the time-aligned form of transient mode, so it reads back as "T" here.
                // TimeAlignChannels is the property that tells the two apart.
                if(ret.Equals("I",StringComparison.CurrentCulture))
                    ret = "T";
                return ret;
            }
         
            set 
            { 
                // Because the getter maps "I" to "T", assigning "T" to a time-aligned row is a
                // no-op and keeps the "I".
                if(LogType != value)
                { 
                    // Rebuilding the field from the new type plus the current OutputType keeps the
                    // output bytes. For example, with field "S2", setting LogType to "A" gives
                    // "A2".
                    string field = value + OutputType;
                    SetField(1,field);
                    NotifyPropertyChanged("LogType");
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the output file type byte, which is the second byte of the second output type field in the
        /// data log row values.  This will not set the IsDirty flag for you.  It just notifies
        /// others that the value has changed.  If you modify this value and wish it to be saved
        /// out as a part of the application solution you must set the IsDirty flag to true.
        /// </summary>
        public string OutputType
        {
            get
            {
                string v = GetField(1);
                // A field of one character or fewer has no output part, so this returns empty
                // rather than calling Substring past the end.
                if(v.Length<=1)
                    return "";
                return v.Substring(1);
            }
        
            set
            { 
                // Changing OutputType doesn't make the row dirty...
                string v = GetField(1);
                // Keeps only the first character (the log type) and replaces everything after it.
                // For example, "T12" with value "3" becomes "T3".
                v = v.Length > 1 ? v.Substring(0,1) : v;
                v += value;
                // Raises a change notification without setting IsDirty, so a caller that wants the
                // change saved must mark the row itself.
                SetField(1,v);
                NotifyPropertyChanged("OutputType");
            }
        
        }

        // Rev 1.27 changed some getter/setter logics because of readability problems.
        /// <summary>
        /// Gets or sets the time align channel flag.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public bool TimeAlignChannels    // Rev 1.26 changed this to NOT return exceptions.
        {
            get
            {
                // The channels should be assigned.  I have to check anyway to see if they will be
                // time aligned or not.  The value will not be present if it is not time aligned.
                string fieldTrig = GetField(1);

                bool ret = false;
                // Only the raw first character is read here. LogType hides the "I" by reporting it
                // as "T".
                if(fieldTrig.StartsWith("I", StringComparison.CurrentCulture))
                    ret = true;

                return ret;
            }

            set
            {
                string trigSettings = GetField(1);
            
                if(value) // if the caller wants to time align the channels
                {
                    // Only a transient ("T") row can become time-aligned; snapshot or average rows
                    // are left untouched.
                    if(trigSettings.StartsWith("T", StringComparison.CurrentCulture))
                    {
                        // Swaps only the leading character. For example, "T3" becomes "I3".
                        trigSettings = "I" + (trigSettings.Length > 1 ? trigSettings.Substring(1) : "");
                        SetField(1, trigSettings);
                        NotifyPropertyChanged("TimeAlignChannels");
                        IsDirty = true;
                    }
                }
                else if(trigSettings.StartsWith("I", StringComparison.CurrentCulture))
                {
                    // Turning alignment off converts "I" back to "T" and keeps the output bytes.
                    trigSettings = "T" + (trigSettings.Length > 1 ? trigSettings.Substring(1) : "");
                    SetField(1, trigSettings);
                    NotifyPropertyChanged("TimeAlignChannels");
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the data rate.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string Rate { get { return GetField(2); } set { if (Rate != value) { SetField(2, value); NotifyPropertyChanged("Rate"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the datalog duration.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string Duration { get { return GetField(3); } set { if (Duration != value) { SetField(3, value); NotifyPropertyChanged("Duration"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the metric to use when remeasuring limits.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string LOL { get { return GetField(4); } set { if (LOL != value) { SetField(4, value); NotifyPropertyChanged("LOL"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the filename.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string OutputFilename { get { return GetField(5); } set { if (OutputFilename != value) { SetField(5, value); NotifyPropertyChanged("OutputFilename"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the destination directory path.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string DestDir { get { return GetField(6); } set { if (DestDir != value) { SetField(6, value); NotifyPropertyChanged("DestDir"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the post log actions logic.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string PostLogActions { get { return GetField(7); } set { if (PostLogActions != value) { SetField(7, value); NotifyPropertyChanged("PostLogActions"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the prelog actions logic.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string PreLogActions { get { return GetField(8); } set { if (PreLogActions != value) { SetField(8, value); NotifyPropertyChanged("PreLogActions"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets the wait for channel settings.  This will set the IsDirty flag if the value assigned is different.
        /// </summary>
        public string ChannelWaitFor { get { return GetField(9); } set { if (ChannelWaitFor != value) { SetField(9, value); NotifyPropertyChanged("ChannelWaitFor"); IsDirty = true; } } }

        /// <summary>
        /// The field is stored with a "UVL=" prefix, but the property exposes it without one. A
        /// value that already carries the prefix is stored unchanged, so the prefix is never
        /// doubled.
        /// </summary>
        public string Uvl { get { string ret =  GetField(10);if(ret.StartsWith("UVL=", StringComparison.CurrentCulture)) ret = ret.Substring("UVL=".Length); return ret; } set { if (Uvl != value) { string temp = value;if(!temp.StartsWith("UVL=",StringComparison.CurrentCulture))temp = "UVL=" + value; SetField(10, temp); NotifyPropertyChanged("Uvl"); IsDirty = true; } } }
        /// <summary>
        /// A missing or unprefixed NTR field reads as "1", so the getter never returns what is
        /// actually stored in that case.
        /// </summary>
        public string NTR { get { string ret =  GetField(11);if(ret.StartsWith("NTR=",StringComparison.CurrentCulture)) ret = ret.Substring("NTR=".Length); else ret = "1"; return ret; } set { if (NTR != value) { string temp = value;if(!temp.StartsWith("NTR=",StringComparison.CurrentCulture))temp = "NTR=" + value; SetField(11, temp); NotifyPropertyChanged("NTR"); IsDirty = true; } } }
        /// <summary>
        /// A missing or unprefixed IPA field reads as "TRUE". Setting "TRUE" on such a row is
        /// therefore a no-op and writes no field.
        /// </summary>
        public string IPA { get { string ret =  GetField(12);if(ret.StartsWith("IPA=",StringComparison.CurrentCulture)) ret = ret.Substring("IPA=".Length); else ret = "TRUE"; return ret; } set { if (IPA != value) { string temp = value;if(!temp.StartsWith("IPA=",StringComparison.CurrentCulture))temp = "IPA=" + value; SetField(12, temp); NotifyPropertyChanged("IPA"); IsDirty = true; } } }

        /// <summary>
        /// Gets or sets a boolean that when true indicates that the system needs to save the application
        /// solution.  It is important to call NotifyPropertyChange when you set fields if you are not
        /// using the IsDirty assignment method because you need to notify users of this object that it
        /// has changed so that the system can have a chance to mark itself as dirty.
        /// </summary>
        public bool IsDirty
        {
            // Dirty means the undo manager holds an entry for this row. Parent and its UndoManager
            // must be set before this is read.
            get { Console.Shared.IUndoItem ui = Parent.UndoManager.GetUndoFor(this, true); return ui!=null; }
            set { }    // ignore this assignment
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Writes every stored field, including any beyond the ones the properties name, so
            // unknown trailing fields survive a round trip.
            for (int i = 0; i < _Fields.Count; i++)
            {
                if (i > 0)
                    sb.Append(FieldSeparator);
                sb.Append(_Fields[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Searches the displayed values, so UVL, NTR and IPA are matched without their prefixes,
        /// and LogType is matched with "I" reported as "T".
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "Name", Name);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "LOL", LOL);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "OutputFilename", OutputFilename);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "PostLogActions", PostLogActions);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "PreLogActions", PreLogActions);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "ModuleID", ModuleID);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "LogType", LogType);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "OutputType", OutputType);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "Rate", Rate);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "Duration", Duration);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "ChannelWaitFor", ChannelWaitFor);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "Uvl", Uvl);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "NTR", NTR);
            Parent.FindHelper(Resources.DATA_LOG, this, Params, Found, "IPA", IPA);
        }
    }
}

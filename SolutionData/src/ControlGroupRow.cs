using Console.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace SolutionData
{
    public class ControlGroupRow : DelimitedFieldRow
    {
        /// <summary>
        /// ToString puts this character between fields, so a row's text has one field per line.
        /// </summary>
        public const char FieldSeparator = '\n';
        /// <summary>
        /// Matches the default array built in the constructor, whose indices run 0 to 22; every
        /// property index below falls in that range.
        /// </summary>
        public const int FieldsCount = 23;

        /// <summary>
        /// The constructor writes this marker into the FeedForward field (index 12) of a new row.
        /// </summary>
        public const string DoNotUseString = "DONOTUSE";

        #region Fields

        public string FilePath
        {
            get { return _FilePath; }
            set
            {
                _FilePath = value;
            }
        }

        /// <summary>
        /// Returns the trimmed twelfth line (index 11, the LoopSetpoint slot) of a sibling file
        /// with the same extension in the same folder, or lpszDefault if there is none. The loop
        /// does not break, so when several siblings qualify the last one in Directory.GetFiles
        /// order wins. An empty path, such as the constructor's default, has no '.', so the default
        /// comes back at once.
        /// </summary>
        private string GetExistingSetpointChan(string lpszDefault)
        {
            string Ret = lpszDefault;
            string filePath = _FilePath;
            string initPath = filePath;
            int Pos = filePath.LastIndexOf('.');
            if (Pos == -1)
                return Ret;

            string ex = Path.GetExtension(filePath);
            // The folder part is cut at the last backslash only, so a path that uses forward
            // slashes alone returns the default.
            Pos = filePath.LastIndexOf('\\');
            if (Pos == -1)
                return Ret;

            filePath = filePath.Substring(0, Pos + 1);
            // Directory.GetFiles sits outside the try below, so an error listing the folder
            // reaches the constructor. For "C:\cfg\RUN.HS1" this lists every "*.HS1" file in
            // "C:\cfg\".
            string[] sibs = Directory.GetFiles(filePath, "*" + ex);
            foreach (string sib in sibs)
            {
                if (sib == "." || sib == "..")
                    continue;

                // Skips the row's own file; the comparison ignores case, so "run.hs1" and
                // "RUN.HS1" count as the same file.
                if (sib.Equals(initPath, StringComparison.CurrentCultureIgnoreCase))
                    continue;

                try
                {
                    // A sibling that cannot be read lands in the empty catch and the scan moves on
                    // to the next file.
                    string[] lines = File.ReadAllLines(sib, System.Text.Encoding.Default);
                    // Files with fewer than 12 lines have no setpoint slot and leave Ret
                    // unchanged.
                    if (lines.Length < 12)
                        continue;
                    Ret = lines[11].Trim();
                }
                catch (Exception e)
                {
                }
            }
            return Ret;
        }

        private string _FilePath = "";
        private string _Name = "";
        #endregion

        /// <summary>
        /// With Lines null the row gets the defaults below; otherwise the given lines are copied
        /// into the field list as they are, with no check of their count.
        /// </summary>
        public ControlGroupRow(ControlGroup Parent, string filePath = "", string[] Lines = null)
        {
            _FilePath = filePath;
            // _Name has to be set before the defaults are built, because PIDName and the frequency
            // choice read it. For "C:\cfg\RUN.hs1", Name is "RUN.hs1", PIDName "HS1" and ModeName
            // "RUN".
            _Name = Path.GetFileName(filePath);
            if (Lines == null)
            {
                Lines = new string[ControlGroupRow.FieldsCount];
                Lines[0] = "0"; // Type
                Lines[1] = "????";	// Feedback
                Lines[2] = "????";	// Output
                Lines[3] = "10.0";	// DGainLim
                Lines[4] = "0";	// ManOutput
                Lines[5] = "500.010010"; // P
                Lines[6] = "0.1";	// I
                Lines[7] = "0.0001499";	// D
                Lines[8] = "0";	// Hold
                Lines[9] = "1";	// ReverseActing
                Lines[10] = "1";	// PIDType
                // Runs only after _FilePath has been set, since the sibling search reads it.
                Lines[11] = GetExistingSetpointChan("????");	// LoopSetpoint
                if (Lines[11] == "????" && PIDName.Equals("HS1", StringComparison.CurrentCultureIgnoreCase)
                                        || PIDName.Equals("HS2", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The setpoint channel name is built from the loop name, so PIDName "HS2"
                    // gives "HS2_SETPOINT".
                    Lines[11] = PIDName + "_SETPOINT";
                }
                Lines[12] = DoNotUseString; // FeedForward
                Lines[13] = "0";	// Ramp Rate
                Lines[14] = "0";	// Ramp Tol
                Lines[15] = "100";	// SPMaxValue
                Lines[16] = "0";	// SPMinValue
                // Any loop whose name starts with 'H' gets "100", others "10"; the length check
                // keeps an empty PIDName from indexing past the end.
                Lines[17] = PIDName.Length > 0 && 'H' == PIDName[0] ? "100" : "10"; // FrequencyHz
                Lines[18] = "";		// PChannel
                Lines[19] = "";		// IChannel
                Lines[20] = "";		// DChannel
                Lines[21] = "";		// SPMinChannel
                Lines[22] = "";         // SPMaxChannel
            }
            this.Parent = Parent;
            // The array becomes the field list that GetField and SetField work on.
            _Fields = new List<string>(Lines);
        }

        /// <summary>
        /// Fields are joined in index order, with no separator before the first, so three fields a,
        /// b, c give "a\nb\nc" and an empty list gives "".
        /// </summary>
        public override string ToString()
        {
            StringBuilder String = new StringBuilder();
            for (int i = 0; i < _Fields.Count; i++)
            {
                if (i > 0)
                    String.Append(FieldSeparator);
                String.Append(_Fields[i]);
            }
            return String.ToString();
        }

        /// <summary>
        /// Control group to which this loop belongs
        /// </summary>
        public ControlGroup Parent { get; set; }

        /// <summary>
        /// PID name extension with all chars uppercased
        /// </summary>
        public string PIDName
        {
            get
            {
                // Takes the extension of Name, drops the dot and uppercases it, so "run.hs1" gives
                // "HS1"; a name with no extension gives "".
                return Path.GetExtension(_Name).TrimStart('.').ToUpper();
            }
        }

        /// <summary>
        /// Mode name without extension with all chars uppercased
        /// </summary>
        public string ModeName
        {
            // Whatever precedes the extension, uppercased: "run.hs1" gives "RUN".
            get { return Path.GetFileNameWithoutExtension(_Name).ToUpper(); }
        }
        /// <summary>
        /// Name of the current PID loop
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// PID - Process-State PID;  Nucleonic-State PID - NA
        /// </summary>
        public string Type
        {
            get { return GetField(0); }
            set
            {
                SetField(0, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// PID Process Variable
        /// </summary>
        public string Feedback
        {
            get { return GetField(1); }
            set
            {
                SetField(1, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// PID Process Output
        /// </summary>
        public string Output
        {
            get { return GetField(2); }
            set
            {
                SetField(2, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// DGainLim
        /// </summary>
        public string DGainLim
        {
            get { return GetField(3); }
            set
            {
                SetField(3, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// ManOutput
        /// </summary>
        public string ManOutput
        {
            get { return GetField(4); }
            set
            {
                SetField(4, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// P
        /// </summary>
        public string PValue
        {
            get { return GetField(5); }
            set
            {
                SetField(5, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// I
        /// </summary>
        public string IValue
        {
            get { return GetField(6); }
            set
            {
                SetField(6, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// D
        /// </summary>
        public string DValue
        {
            get { return GetField(7); }
            set
            {
                SetField(7, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Hold
        /// </summary>
        public string Hold
        {
            get { return GetField(8); }
            set
            {
                SetField(8, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reverse Acting
        /// </summary>
        public bool ReverseActing
        {
            // Inverted mapping: a stored "0" reads as true, so the constructor's default "1" reads
            // as false, and the setter writes "0" for true and "1" for false.
            get { return GetField(9) == "0"; }
            set
            {
                SetField(9, (value ? "0" : "1"));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// PID Type
        /// </summary>
        public string PIDType
        {
            get { return GetField(10); }
            set
            {
                SetField(10, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// LoopSetpoint
        /// </summary>
        public string LoopSetpoint
        {
            get { return GetField(11); }
            set
            {
                SetField(11, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// FeedForward      GrayField = 0;FFGroup 1;FFDivide 2;ZeroFFOnHold 3;LocalFF 4;TWEAK 5;SPINVARIANTSOURCE 6;HardTracking 7
        /// </summary>
        public string FeedForward
        {
            get { return GetField(12); }
            set
            {
                SetField(12, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Ramp Rate
        /// </summary>
        public string RampRate
        {
            get { return GetField(13); }
            set
            {
                SetField(13, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Ramp Tol
        /// </summary>
        public string RampTOL
        {
            get { return GetField(14); }
            set
            {
                SetField(14, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// SPMaxValue
        /// </summary>
        public string SPMaxValue
        {
            get { return GetField(15); }
            set
            {
                SetField(15, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// SPMinValue
        /// </summary>
        public string SPMinValue
        {
            get { return GetField(16); }
            set
            {
                SetField(16, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// FrequencyHz    HS1 - 100 HS2- 100, otherwise 10
        /// </summary>
        public string FrequencyHz
        {
            get { return GetField(17); }
            set
            {
                SetField(17, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// PChannel
        /// </summary>
        public string PChannel
        {
            get { return GetField(18); }
            set
            {
                SetField(18, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// IChannel
        /// </summary>
        public string IChannel
        {
            get { return GetField(19); }
            set
            {
                SetField(19, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// DChannel
        /// </summary>
        public string DChannel
        {
            get { return GetField(20); }
            set
            {
                SetField(20, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// SPMinChannel
        /// </summary>
        public string SPMinChannel
        {
            get { return GetField(21); }
            set
            {
                SetField(21, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// SPMaxChannel
        /// </summary>
        public string SPMaxChannel
        {
            get { return GetField(22); }
            set
            {
                SetField(22, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Shows the channel name when SPMinChannel is non-empty, otherwise the numeric SPMinValue.
        /// </summary>
        public string SPMin
        {
            get
            {
                string Ret = "";
                if (string.IsNullOrEmpty(SPMinChannel))
                {
                    Ret = SPMinValue;
                }
                else
                {
                    Ret = SPMinChannel;
                }
                return Ret;
            }
            set
            {
                float val = -1f;
                // float.TryParse follows the current culture, so whether the text counts as a
                // number depends on the machine's number format.
                if (float.TryParse(value, out val))
                {
                    SPMinValue = value;
                    SPMinChannel = "";
                }
                else
                {
                    // Text that is not a number is taken as a channel name, and the numeric slot
                    // is reset to "0.000000" while the channel is set.
                    SPMinValue = "0.000000";
                    SPMinChannel = value;
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Same value-or-channel rule as SPMin, with "100.000000" as the numeric slot's fallback
        /// when a channel name is given.
        /// </summary>
        public string SPMax
        {
            get
            {
                string Ret = "";
                if (string.IsNullOrEmpty(SPMaxChannel))
                {
                    Ret = SPMaxValue;
                }
                else
                {
                    Ret = SPMaxChannel;
                }
                return Ret;
            }
            set
            {
                float val = -1f;
                if (float.TryParse(value, out val))
                {
                    SPMaxValue = value;
                    SPMaxChannel = "";
                }
                else
                {
                    SPMaxValue = "100.000000";
                    SPMaxChannel = value;
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Shows PChannel if it is set, otherwise PValue; for PIDType other than 3 and 4 the stored
        /// value maps as shown = stored * -0.1 + 100.001, so stored 500.01 shows as 50.
        /// </summary>
        public string P
        {
            get
            {
                string Ret = "";
                if (string.IsNullOrEmpty(PChannel))
                {
                    Ret = PValue;
                    if (PIDType != "3" && PIDType != "4")
                    {
                        float val = 0f;
                        if (float.TryParse(Ret, out val))
                        {
                            val = val * -0.1f + 100.001f;
                            Ret = val.ToString();
                        }
                    }
                }
                else
                {
                    Ret = PChannel;
                }
                // An empty result falls back to "500.010010", which is returned as it is, not
                // passed through the conversion.
                if (string.IsNullOrEmpty(Ret))
                {
                    Ret = "500.010010";
                }
                return Ret;
            }
            // The inverse of the getter's mapping: stored = shown / -0.1 + 1000.01, so 50 is
            // stored as 500.01 and reads back as 50.
            set
            {
                float val = -1f;
                if (float.TryParse(value, out val))
                {
                    string strVal = value;
                    if (PIDType != "3" && PIDType != "4")
                    {
                        val = (val / -0.1f) + 1000.01f;
                        strVal = val.ToString();
                    }
                    PValue = strVal;
                    PChannel = "";
                }
                else
                {
                    // With a channel name, PValue is set to 1000.01, the stored value the getter
                    // would show as 0.
                    PValue = "1000.01";
                    PChannel = value;
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Shows IChannel if it is set, otherwise IValue; for PIDType other than 3 and 4 the value
        /// maps as shown = 1 / (stored * 100), so stored 0.05 shows as 0.2.
        /// </summary>
        public string I
        {
            get
            {
                string Ret = "";
                if (string.IsNullOrEmpty(IChannel))
                {
                    Ret = IValue;
                    if (PIDType != "3" && PIDType != "4")
                    {
                        float val = 0f;
                        if (float.TryParse(Ret, out val))
                        {
                            // A stored zero is left as "0" instead of being inverted, which keeps
                            // the division away from zero.
                            if (val != 0f){
                                val = 1f / (val * 100f);
                                Ret = val.ToString();
                            }
                        }
                    }
                }
                else
                {
                    Ret = IChannel;
                }
                if (string.IsNullOrEmpty(Ret))
                {
                    // An empty field or channel reads as "0.1".
                    Ret = "0.1";
                }
                return Ret;
            }
            set
            {
                float val = -1f;
                if (float.TryParse(value, out val))
                {
                    string strVal = value;
                    // Zero passes through unconverted, so setting "0" stores "0", matching the
                    // getter's zero case.
                    if (0f != val && PIDType != "3" && PIDType != "4")
                    {
                        // Inverse of the getter: 1 / 0.2 / 100 stores 0.05, which reads back as
                        // 0.2.
                        val = 1f / val / 100f;
                        strVal = val.ToString();
                    }
                    IValue = strVal;
                    IChannel = "";
                }
                else
                {
                    // With a channel name, IValue is cleared to "0" and IChannel holds the name.
                    IValue = "0";
                    IChannel = value;
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Shows DChannel if it is set, otherwise DValue; for PIDType other than 3 and 4 the value
        /// maps as shown = 2004.008 * stored - 0.2004008, so the default stored 0.0001499 shows as
        /// about 0.1.
        /// </summary>
        public string D
        {
            get
            {
                string Ret = "";
                if (string.IsNullOrEmpty(DChannel))
                {
                    Ret = DValue;
                    if (PIDType != "3" && PIDType != "4")
                    {
                        float val = 0f;
                        if (float.TryParse(Ret, out val))
                        {
                            val = 2004.008f * val - 0.2004008f;
                            Ret = val.ToString();
                        }
                    }
                }
                else
                {
                    Ret = DChannel;
                }
                if (string.IsNullOrEmpty(Ret))
                {
                    Ret = "0.0001499";
                }
                return Ret;
            }
            set
            {
                float val = -1f;
                if (float.TryParse(value, out val))
                {
                    string strVal = value;
                    if (PIDType != "3" && PIDType != "4")
                    {
                        // Inverse of the getter: 0.1 / 2004.008 + 0.0001 gives about 0.0001499.
                        val = (val / 2004.008f) + 0.0001f;
                        strVal = val.ToString();
                    }
                    DValue = strVal;
                    DChannel = "";
                }
                else
                {
                    // 0.0001 is the stored value the getter shows as 0.
                    DValue = "0.0001";
                    DChannel = value;
                }
                NotifyPropertyChanged();
            }
        }
        #region Search and Replace method

        /// <summary>
        /// Only the Name property is searched; the loop's other fields are not passed to the
        /// helper.
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            FindHelper(Params, Found, "Name", Name);
        }

        /// <summary>
        /// FieldName must be the name of a public property with a setter, because the replace
        /// branch writes it back through reflection by that name.
        /// </summary>
        private void FindHelper(FindParams Params, List<FindItem> Found, string FieldName, string Value)
        {
            foreach (string SearchText in Params.SearchText)
            {
                // Each search text is matched against the current Value, which the replace branch
                // below updates, so later texts see earlier replacements.
                List<int> PosList = global::Console.Shared.FindHelper.FindChanInLine(Value, SearchText, 0);
                if (PosList != null && PosList.Count > 0)
                {
                    if (Params.IsReplacing)
                    {
                        string NewValue = Value;
                        global::Console.Shared.FindHelper.ReplaceChanInLine(ref NewValue, SearchText, Params.ReplaceText, PosList);
                        // The write goes through the property setter, so a replacement in Name
                        // also raises its change notification.
                        GetType().GetProperty(FieldName).SetValue(this, NewValue, null);
                        Value = NewValue;
                        // Adds one for each position replaced, for each search text that matched.
                        Params.ReplaceCount += PosList.Count;
                    }
                    else
                    {
                        // The row's position in its parent's Rows, counted from 1; a row not in
                        // that list gets 0.
                        int LineNumber = Parent.Rows.IndexOf(this) + 1;
                        Found.Add(new DelimitedFieldRowFindItem(Parent, this, LineNumber, Resources.CONTROL_MODES, FieldName, Value));
                        // In find mode one hit per field is enough, so the remaining search texts
                        // are skipped.
                        break;
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * Holds the text of one script file and loads it lazily, through encrypted file helpers, on first
 * access. For .tsc procedures, Load splits off the $PROCEDURE/$PHASE header lines and the end
 * lines; Save puts them back, writing the current Name into the header's {0} slot. Level, Returns
 * and Arguments read and rewrite header and body directives with regular expressions. Dirty state
 * combines the editor control's Modified flag, read by reflection, with the owning collection's
 * UndoManager. Save checks intervariable names or VCL line limits before writing, and Find scans
 * the text line by line to locate or replace names.
 */
using System;
using Console.Shared;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Reflection;
using System.Text;

namespace SolutionData
{
    [Serializable]
    public class Script : SolutionFile, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The spelling of "no return value" stored in _Return and written as $RETURN None.
        /// </summary>
        private const string NoReturnValue = "None";

        /// <summary>
        /// The procedure header lines, with the procedure name replaced by {0}. This is filled by
        /// Load and passed to String.Format on save.
        /// </summary>
        string _ProcedureBegin = "";
        string _ProcedureEnd = "";
        /// <summary>
        /// The parsed $RETURN value; it is empty until set or found in the file.
        /// </summary>
        string _Return = "";
        /// <summary>
        /// A null value means not loaded. An empty string is a loaded but empty script.
        /// </summary>
        string _text;

        [System.Runtime.InteropServices.DllImport("AutomationPanel.Native.dll", EntryPoint = "GetNonPauseLines", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int GetNonPauseLines([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string Lines);

        [System.Runtime.InteropServices.DllImport("AutomationPanel.Native.dll", EntryPoint = "ValidateBRIRIBEXCalcs", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int ValidateBRIRIBEXCalcs(string TempFilePath, string FileName, string ErrorFilePath);

        public Script(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public Script()
        {
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Setting false discards the loaded text so that the next access reads the file again.
        /// Setting true is ignored.
        /// </summary>
        public override bool IsLoaded
        {
            get
            {
                return _text != null;
            }
            set
            {
                if (value)
                    return;

                if (!IsLoaded)
                    return;

                _text = null;
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // These edits apply only to a loaded .tsc file. The rewrite keeps the Begin/End
                // procedure MESSAGE text in step with the name; for example, "Begin procedure
                // OldName" becomes "Begin procedure NewName". The match stops at a quote,
                // parenthesis or whitespace.
                base.Name = value;

                // When saving the procedure name is always taken from the name property. 
                // This ensures that the name stays up to date when the file is renamed.
                // We also need to update any MESSAGE statements that may contain the name.
                if (IsVclProcedure() && _text != null && value != null)
                {
                    _text = Regex.Replace(_text, "MESSAGE \"\\\\\\\\.\\\\mailslot\\\\Softpanel>>Begin procedure [^\"(\\s]+", "MESSAGE \"\\\\.\\mailslot\\Softpanel>>Begin procedure " + value);
                    _text = Regex.Replace(_text, "MESSAGE \"\\\\\\\\.\\\\mailslot\\\\Softpanel>>End procedure [^\"(\\s]+", "MESSAGE \"\\\\.\\mailslot\\Softpanel>>End procedure " + value);

                    NotifyPropertyChanged("Name");
                }
            }
        }

        public override string SubDir
        {
            get
            {
                return base.SubDir;
            }
            set
            {
                // Loads the text before the subdirectory changes, so that it is already in memory
                // when base.SubDir is assigned.
                if (!IsLoaded)
                    Load();
                base.SubDir = value;
            }
        }

        public bool IsInterVarDat()
        {
            return String.Compare(Path.GetFileName(FilePath), "intervar.dat",
                StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Both .tsc and .dat count as VCL, but only .tsc is handled as a procedure with a header.
        /// </summary>
        public bool IsVcl()
        {
            return FileHelper.MatchExtension(FilePath, ".tsc") || FileHelper.MatchExtension(FilePath, ".dat");
        }

        public bool IsPython()
        {
            return FileHelper.MatchExtension(FilePath, ".py");
        }

        public bool IsVclProcedure()
        {
            return FileHelper.MatchExtension(FilePath, ".tsc");
        }

        /// <summary>
        /// Reading loads the file on first use; a file that can't be read reads as empty text and
        /// stays not loaded. Writing only sets the text; it does not mark the script dirty.
        /// </summary>
        public string Text
        {
            get
            {
                Load();
                return _text ?? "";
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Reads the number after level= in the header, ignoring case, and falls back to "0" when
        /// there is none. For example, "$PROCEDURE {0} level=3" gives "3".
        /// </summary>
        public string Level
        {
            get 
            {
                string level = "0";

                Match m = Regex.Match(_ProcedureBegin, "level=([0-9]+)", RegexOptions.IgnoreCase);
                if (m.Success && m.Groups.Count >= 2)
                    level = m.Groups[1].Value;

                return level;
            }

            set 
            {
                // This replacement pattern is case-sensitive. When there is no header yet, a new
                // one is built with the {0} placeholder.
                Regex re = new Regex(@"level=([0-9]+)");
                string newlevel = value;
                if (!newlevel.Equals(Level))
                {
                    string replace_level = "level=" + newlevel;
                    _ProcedureBegin = re.Replace(_ProcedureBegin, replace_level);
                    if (String.IsNullOrEmpty(_ProcedureBegin))
                        _ProcedureBegin = "$PROCEDURE {0}" + " level=" + newlevel + Environment.NewLine;

                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Reads the editor's Modified property by reflection, but only for a Control that has been
        /// created and is on the calling thread. In every other case it reports false. Assigning
        /// false clears the editor flag; assigning true does nothing.
        /// </summary>
        private bool IsModified
        {
            get
            {
                // Access the "Modified" property on the editor when it is already initialized on the GUI thread.
                bool modified = false;
                Control control = this.Editor as Control;
                if (control == null)
                    return false;
                if (!control.Created)
                    return false;
                if (control.InvokeRequired)
                    return false; // Do not lose Modified status by reading from the wrong thread.

                PropertyInfo p = Editor?.GetType()?.GetProperty("Modified");
                try
                {
                    // This can throw when debugging in VS for no good reason that I can see.
                    modified = p != null ? (bool)p.GetValue(Editor, null) : false;
                }
                catch (InvalidCastException)
                {
                    // Empty
                }
                return modified;
            }
            set
            {
                if (!value)
                {
                    PropertyInfo p = Editor?.GetType()?.GetProperty("Modified");
                    try
                    {
                        p?.SetValue(Editor, value, null);
                    }
                    catch (InvalidCastException)
                    {
                        // Empty
                    }
                }
            }
        }

        /// <summary>
        /// The script counts as dirty if the editor reports changes or the collection's UndoManager
        /// has undo entries for it. Assigning false also clears the editor flag. Any assigned value
        /// is passed on to the collection's UndoManager.IsDirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                bool dirty = IsModified;
                if (!dirty)
                {
                    if (Collection != null)
                        if (Collection.UndoManager != null)
                            dirty = Collection.UndoManager.HasUndoFor(this);
                }

                return dirty;
            }
            set
            {
                if (!value)
                    IsModified = false;

                if (Collection != null)
                    if (Collection.UndoManager != null)
                        Collection.UndoManager.IsDirty = value;
            }
        }

        public override UndoManager UndoManager
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first non-whitespace token after $RETURN, ignoring case, or "" when the line
        /// has none. For example, "  $RETURN Result1" gives "Result1".
        /// </summary>
        private string parseReturn(string line)
        {
            string exp = "";
            Match m = Regex.Match(line, @"[ \t]*\$RETURN[\s]+([\S]+)", RegexOptions.IgnoreCase);
            if (m != null && m.Success && m.Groups.Count >= 2)
            {
                exp = m.Groups[1].Value;
                if (exp != null)
                    exp = exp.Trim();
                else
                    exp = "";
            }
            return exp;
        }

        public string Returns
        {
            get
            {
                return _Return;
            }
            set
            {
                Regex re = new Regex(@"[ \t]*\$RETURN[\s]+([\S]+)(\r\n|\r|\n)");
                string newvalue = value;
                // An empty or null value is stored as "None".
                if (newvalue == null || newvalue.Length <= 0)
                    newvalue = Script.NoReturnValue;
                string oldvalue = parseReturn(_text ?? "");

                if (!newvalue.Equals(_Return))
                {
                    _Return = newvalue;
                    string replaceWith = "";
                    // A "None" return puts no $RETURN line in the body; Save adds the header line
                    // itself.
                    if (!IsReturnNone())
                        replaceWith = "$RETURN " + newvalue + "\r\n";

                    if (!IsLoaded)
                    {
                        // When the text is not loaded, it is replaced outright by just the return
                        // line.
                        _text = replaceWith;
                    }
                    else
                    {
                        string replacedText = re.Replace(_text, replaceWith);
                        // Regex.Replace returns the same string instance when nothing matched, so
                        // the new line is put in front. The pattern needs a line break after the
                        // token, so a $RETURN on the last line without a newline is not matched.
                        if (ReferenceEquals(replacedText, _text))
                            _text = replaceWith + _text;
                        else
                            _text = replacedText;
                    }

                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Reading does not load the text and gives an empty list until it is loaded. Each
        /// $ARGUMENT line yields three comma-separated tokens without spaces, for example
        /// "$ARGUMENT 5,0,10".
        /// </summary>
        public  BindingListEx<Argument> Arguments
        {
            get
            {
                BindingListEx<Argument> arguments = new BindingListEx<Argument>();
                if (IsLoaded)
                {
                    foreach (Match m in Regex.Matches(_text, @"[ \t]*\$ARGUMENT[\s]+([\S]+),([\S]+),([\S]+)", RegexOptions.IgnoreCase))
                    {
                        string actual = m.Groups[1].Value.Trim();
						string min = m.Groups[2].Value.Trim();
						string max = m.Groups[3].Value.Trim();
                        Argument a = new Argument(actual, min, max);
                        arguments.Add(a);
                    }
                }

                return arguments;
            }
            set
            {
                Regex re = new Regex(@"[ \t]*\$ARGUMENT[\s]+([\S]+),([\S]+),([\S]+)(\r\n|\r|\n)");
                BindingListEx<Argument> newValue = value;

                // Remove current arguments
                string tmpText = re.Replace(Text ?? "", "");

                // Format the new string
                string argsToInsert = "";
                foreach (Argument entry in newValue)
                {
                    argsToInsert += entry.ToString();
                }

                // Find index where RETURN was located so that we can insert the arguments after it
                int insertIndex = 0;
                // The new arguments go right after the first $RETURN line, or at the very start if
                // there is none.
                Match returnMatch = Regex.Match(tmpText, @"[ \t]*\$RETURN[\s]+([\S]+)(\r\n|\r|\n)", RegexOptions.IgnoreCase);
                if (returnMatch.Success)
                {
                    insertIndex = returnMatch.Index + returnMatch.Length;
                }

                _text = tmpText.Insert(insertIndex, argsToInsert);

                IsDirty = true;
            }
        }

        /// <summary>
        /// Prefixes are matched case-sensitively at the very start of the line, so indented
        /// directives are not recognised.
        /// </summary>
        bool IsProcedureBegin(string line)
        {
            return line.StartsWith("$PROCEDURE", StringComparison.InvariantCulture) || line.StartsWith("$PHASE", StringComparison.InvariantCulture);
        }

        bool IsProcedureEnd(string line)
        {
            return line.StartsWith("$END-PROCEDURE", StringComparison.InvariantCulture) || line.StartsWith("$END-PHASE", StringComparison.InvariantCulture);
        }

        bool IsReturnLine(string line)
        {
            return line.StartsWith("$RETURN", StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Treats both an empty value and "None" (any case) as no return value.
        /// </summary>
        bool IsReturnNone()
        {
            if (string.IsNullOrEmpty(_Return))
                return true;

            return 0 == string.Compare(_Return, Script.NoReturnValue, true);
        }

        public override ReloadResult Reload()
        {
            var result = base.Reload();
            if (result == ReloadResult.Success)
            {
                // The text is refreshed and the dirty flags cleared only when an editor is
                // attached.
                if (Editor != null)     // caller may have us loaded without a control
                {
                    NotifyPropertyChanged("Text");
                    IsDirty = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Loads only when not already in memory, so any edits held in the text are kept. Any
        /// failure gives false and leaves the text not loaded.
        /// </summary>
        public override bool Load(string LoadFilePath = null)
        {
            try
            {
                if (LoadFilePath == null)
                    LoadFilePath = FilePath;

                // The directive fields are reset only when a fresh load happens, so an already
                // loaded script keeps its parsed header.
                if (!IsLoaded)
                {
                    _ProcedureBegin = "";
                    _ProcedureEnd = "";
                    _Return = "";
                    _text = "";
                    bool isprocedure = IsVclProcedure();
                    string[] lines = FileHelper.GetFileLinesEncrypted(LoadFilePath, FileEncoding(LoadFilePath));
                    string script = "";
                    if (!isprocedure)
                    {
                        // copy the whole file into the script text
                        foreach (string s in lines)
                        {
                            // Each line gets a NewLine appended, so the text always ends with a
                            // line break when the file has any lines.
                            script += s + Environment.NewLine;
                        }
                    }
                    else
                    {
                        bool isheader = true;

                        foreach (string line in lines)
                        {
                            // Only begin lines before the first body line count as header. The
                            // second word is swapped for {0}: "$PROCEDURE Main level=2" becomes
                            // "$PROCEDURE {0} level=2". A begin line with no second word throws
                            // here, and the load then fails.
                            if (isheader && IsProcedureBegin(line))
                            {
                                string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                words[1] = "{0}";           // Procedure name will be implicitly set later.
                                _ProcedureBegin += String.Join(" ", words) + Environment.NewLine;
                            }
                            else if(IsProcedureEnd(line))
                            {
                                // End lines are collected wherever they appear and are kept out of
                                // the body text.
                                isheader = false;
                                _ProcedureEnd += line + Environment.NewLine;
                            }
                            else if (IsReturnLine(line))
                            {
                                _Return = parseReturn(line);
                                // A "None" return line is dropped from the body, while any other
                                // return line stays in it.
                                if (!IsReturnNone())
                                    script += line + Environment.NewLine;
                            }
                            else
                            {
                                isheader = false;
                                script += line + Environment.NewLine;
                            }
                        }
                    }

                    _text = script;
                }
            }
            catch (Exception)
            {
                _text = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the first word of each line, skips blank lines and lines starting with *, and
        /// rejects the first bad name with a message. A name fails if it is longer than
        /// MAX_CHANNAME_BYTES_TM characters, if RDB calls it invalid, or if it starts with @ or a
        /// digit; for example, "1abc  5" fails on "1abc". The count of valid names is checked
        /// against MAX_INTER_VARS only after every line has passed.
        /// </summary>
        private bool ValidateInterVar()
        {
            // Verify I-Test activity is OK
            string[] lines = _text.Split('\n');
            int interVarCount = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                string interVar = lines[i].Trim();
                int whitespaceIndex = interVar.IndexOfAny(new char[] { ' ', '\t' });
                if (whitespaceIndex != -1)
                    interVar = interVar.Substring(0, whitespaceIndex).Trim();

                if (interVar.Length == 0)
                    continue;

                if (interVar.Substring(0, 1) == "*")   // comment
                    continue;

                // User Intervars may not have more than the max # of intervars
                // or longer than name length.  We check length because TestMaster
                // converts names longer that the max allowd.
                if (interVar.Length > calneNixLimits.MAX_CHANNAME_BYTES_TM)
                {
                    Solution.MsgBox(string.Format(Properties.Resources.ERR_INTERVAR_NAME_TOO_LONG, interVar, calneNixLimits.MAX_CHANNAME_BYTES_TM), MessageBoxButtons.OK);
                    return false;
                }

                if (RDB.IsValidChanName(interVar) == RDB.RDBERR.INVALID_NAME ||
                    (interVar.Length >= 1 && (interVar[0] == '@' || char.IsDigit(interVar[0]))))
                {
                    Solution.MsgBox(string.Format(Properties.Resources.ERR_INTERVAR_NAME_INVALID, interVar), MessageBoxButtons.OK);
                    return false;
                }
                ++interVarCount;
            }

            if (interVarCount > calneNixLimits.MAX_INTER_VARS)
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_INTERVAR_TOO_MANY, interVarCount, calneNixLimits.MAX_INTER_VARS), MessageBoxButtons.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// True for a line that is all whitespace or empty, or whose first non-whitespace character
        /// is *.
        /// </summary>
        private bool IsLineEmptyOrComment(string Line)
        {
            int i;
            for (i = 0; i < Line.Length; i++)
            {
                if (!char.IsWhiteSpace(Line[i]))
                    break;
            }
            if (i >= Line.Length)
                return true;
            return Line[i] == '*';
        }

        /// <summary>
        /// Counts lines that are neither empty nor comments and compares the count with
        /// MAX_PROC_LINES. When realtime checking is on, it also compares the native non-pause line
        /// count with MAX_NONPAUSE_LINES. Both errors are joined and shown in a single message box.
        /// </summary>
        private bool ValidateVCL()
        {
            string[] lines = Text.Split('\n');
            int linecount = 0;

            foreach (string line in lines)
            {
                if (!IsLineEmptyOrComment(line))
                    linecount++;
            }

            string errors = "";

            if (linecount > calneNixLimits.MAX_PROC_LINES)
                errors += string.Format(Resources.ERR_MAX_PROC_LINES, linecount, calneNixLimits.MAX_PROC_LINES);

            if (Solution.CheckRealtimeVCL)
            {
                linecount = GetNonPauseLines(Text);
                if (linecount > calneNixLimits.MAX_NONPAUSE_LINES)
                {
                    if (!string.IsNullOrEmpty(errors))
                        errors += "\n";
                    errors += string.Format(Resources.ERR_MAX_NONPAUSE_LINES, linecount, calneNixLimits.MAX_NONPAUSE_LINES);
                }
            }

            if (!String.IsNullOrEmpty(errors))
            {
                Solution.MsgBox(errors, MessageBoxButtons.OK);
                return false;
            }

            return true;
        }

        public override bool Save(string NewFilePath = null)
        {
            try
            {
                // A script whose file cannot be loaded and does not exist starts out empty, so a
                // new file can be created. If the load fails but the file exists, the text stays
                // unloaded and true is returned without writing anything.
                if (!IsLoaded && !Load() && !File.Exists(FilePath))
                    _text = "";

                if (NewFilePath == null)
                    NewFilePath = FilePath;

                if (IsLoaded)
                {
                    // 8a. Validate User Defined Variables.
                    if(this.GetType().Name == "InterVarScript" && !ValidateInterVar())
                        return false;

                    string text = "";
                    if (IsVclProcedure())
                    {
                        if (!ValidateVCL())
                            return false;

                        // Missing header or end lines get default ones, so a body-only script
                        // still saves as a full procedure.
                        if (String.IsNullOrEmpty(_ProcedureBegin))
                            _ProcedureBegin = "$PROCEDURE {0}" + " level=0" + Environment.NewLine;
                        if (String.IsNullOrEmpty(_ProcedureEnd))
                            _ProcedureEnd = "$END-PROCEDURE" + Environment.NewLine;

                        // add a newline if there is more text and it has none
                        string newline = (_text.Length > 0) && (_text[_text.Length - 1] != '\n') ? Environment.NewLine : "";
                        text = String.Format(_ProcedureBegin, Name);
                        // Only a "None" value reaches this line, written as "$RETURN None"; other
                        // return lines are already in _text. For example, saving Main gives
                        // "$PROCEDURE Main level=0", then "$RETURN None", then the body, then
                        // "$END-PROCEDURE".
                        if (IsReturnNone() && !String.IsNullOrEmpty(_Return))
                        {
                            text += "$RETURN " + _Return + Environment.NewLine;
                        }
                        text += _text + newline + _ProcedureEnd;
                    }
                    else 
                    {
                        text = _text;
                    }

                    // the SaveStringToFile function below will throw an exception if the directory doesn't exist
                    string directory = Path.GetDirectoryName(NewFilePath);
                    if (!Directory.Exists(directory))
                        Directory.CreateDirectory(directory);

                    // Whether the file is encrypted follows the solution setting, and the encoding
                    // follows FileEncoding.
                    FileHelper.SaveStringToFileEncrypted(text, NewFilePath, Solution.ShouldEncryptTestFiles(), FileEncoding(NewFilePath));
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The choice depends on this script's own FilePath, not on the path passed in: .py uses
        /// UTF-8 and everything else uses the system default.
        /// </summary>
        Encoding FileEncoding(string newFilePath)
        {
            return IsPython() ? Encoding.UTF8 : Encoding.Default;
        }

        /// <summary>
        /// Walks the text one '\n'-terminated line at a time, numbering lines from 1, and tests
        /// every search string on each line. When replacing, the line end is moved by offsetChange
        /// so that the next line starts at the right place. Otherwise one result is recorded per
        /// line and string, at the first match. Setting Cancel stops the scan between lines.
        /// Replaced text is written back through Text, which does not mark the script dirty.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found)
        {
            int start = 0;
            int end = -1;
            int line = 1;
            string text = Text;
            int replacecount = 0;

            while (start < text.Length)
            {
                if (Params.Cancel)
                    break;

                end = text.IndexOf('\n', start);
                // The last line has no newline, so its end is the final character.
                if (end < 0)
                    end = text.Length - 1;

                foreach (string s in Params.SearchText)
                {
                    List<int> channels = FindHelper.FindChanInLine(text, s, Params.FindType, start, end);
                    if (channels != null && channels.Count > 0)
                    {
                        if (Params.IsReplacing)
                        {
                            int offsetChange = 0;
                            FindHelper.ReplaceChanInLine(ref text, s, Params.ReplaceText, channels, ref offsetChange);

                            // add to old end so that limit if ok if replacing increase length
                            replacecount += channels.Count;     // one for each occurence
                            end += offsetChange;
                        }
                        else
                        {
                            ScriptFindItem item = new ScriptFindItem(this, line, channels[0], s.Length,
                                text.Substring(start, end - start + 1));
                            Found.Add(item);
                        }
                    }
                }
                start = end + 1;
                line += 1;
            }

            if (replacecount > 0)
            {
                Params.ReplaceCount += replacecount;
                Text = text;

                // Active in GUI if editor is set
                if (Editor != null)
                     NotifyPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Gives 2 when Returns is "None" in any case, and 1 otherwise, including when Returns is
        /// empty.
        /// </summary>
        public int HiddenLines
        {
            get
            {
                if (Returns.Equals(NoReturnValue, StringComparison.OrdinalIgnoreCase))
                    return 2;
                else
                    return 1;
            }
        }

    }

    /// <summary>
    /// Holds one match from Script.Find. Description is the relative path followed by the line
    /// number, such as "Procs\Main.tsc(12)", and Text holds the whole matched line.
    /// </summary>
    public class ScriptFindItem : FindItem
    {
        public int Line;            // Line number
        public int LinePosition;    // Position on which to place cursor
        /// <summary>
        /// The match position given by FindChanInLine.
        /// </summary>
        public int Offset;          // Location in text file to locate item
        public int Length;          // Length of item text for highlight
        public string LineText;

        public Script Script
        {
            get { return Item as Script; }
        }

        public ScriptFindItem(Script Item, int Line, int Offset, int Length, string LineText)
        {
            this.Item = Item;
            this.Line = Line;
            this.Offset = Offset;
            this.Length = Length;
            Text = LineText;
            Description = string.Format("{0}({1})", Item.RelativeFilePath, this.Line);
        }
    }
}

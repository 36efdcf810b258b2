/*
 * Loads and saves option forms. Each XML form lists option definitions. OptionPage.Load parses
 * them into Option rows, resolves help ids through SolutionBuilder\help.xml, and fills each value
 * from its target file, which is either a DrvFile or an INI file. It then links each option to the
 * options whose visibility it controls. Save writes back only the dirty, writable options, then
 * saves every DrvFile cached during the writes. Option holds one definition's layout, validation
 * limits and current value; setting Value or Checked marks the option dirty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Console.Shared;
using System.Drawing;
using System.Xml;
using System.IO;
using System.ComponentModel;

namespace SolutionData
{
    /// <summary>
    /// Each page is one *.xml form in SolutionBuilder\forms\&lt;SubDir&gt;; new pages are named
    /// from "New" plus SubDir.
    /// </summary>
    public class OptionPageCollection : SolutionFileCollection<OptionPage>
	{
		public BindingList<OptionPage> OptionPages
        {
			get { return _Items; }
        }

		public OptionPageCollection(string SubDir)
            :base($@"SolutionBuilder\forms\{SubDir}", "*.xml", $"New{SubDir}", false, true, false, false, false)
		{
		}
    }
    public class OptionPage : ListSolutionFile<Option>
    {
        /// <summary>
        /// Caches DrvFile objects by path for one load or save; the cache is discarded at the end
        /// of both.
        /// </summary>
        private Dictionary<string, DrvFile> _DrvFiles;
        public static Color? ReadOnlyBackColor;
        public static Color? ReadOnlyForeColor;
        private bool Loading { get; set; }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public int LayoutStyle { get; set; }
        private string _MainFile = "";
        /// <summary>
        /// Instance names selected by Option.Index; each name plus the option's DriverSuffix forms
        /// the key used to read and write a .drv file.
        /// </summary>
        private List<string> _DrvInstanceNames = new List<string>();

        public IEnumerable<string> DrvInstanceNames
        {
            get { return _DrvInstanceNames; }
            // Replaces the contents of the existing list rather than the list itself. The names
            // must be set before Load, because ReadValue returns "" for every .drv option whose
            // Index falls outside this list.
            set
            {
                _DrvInstanceNames.Clear();
                _DrvInstanceNames.AddRange(value);
            }
        }

        public override bool Load(string NewFilePath)
        {
            if (IsLoaded) return true;

            // A null path means the page's own FilePath is loaded.
            if (NewFilePath == null) NewFilePath = FilePath;

            _Rows = new BindingList<Option>();
            XmlDocument doc = new XmlDocument();
            bool Ret = true;
            // One Option object is filled per form/value node and is replaced only after a
            // successful Load, so a rejected node's object is reused for the next node.
            Option opt = new Option(this);

            Loading = true;
            try
            {
                doc.Load(NewFilePath);
                _MainFile = Xml.ReadChildElement<string>(doc.DocumentElement, "mainfile", "");
                // A missing or empty mainfile throws, and the catch below turns that into a false
                // result with no rows.
                if (string.IsNullOrEmpty(_MainFile)) throw new ArgumentNullException();
                _MainFile = FixFilePath(_MainFile);

                BackgroundColor = Xml.ReadChildElement(doc.DocumentElement, "backgroundcolor", Color.White);
                TextColor = Xml.ReadChildElement<Color>(doc.DocumentElement, "textcolor", Color.Black);
                LayoutStyle = Xml.ReadChildElement(doc.DocumentElement, "layoutstyle", 50);
                // Clamps the layout value into 10..90: 5 becomes 10, 120 becomes 90, and the
                // default is 50.
                if (LayoutStyle < 10) LayoutStyle = 10;
                else if (LayoutStyle > 90) LayoutStyle = 90;

                // Map help id with help text
                Dictionary<string, string> MapHelp = new Dictionary<string, string>();
                // Read failures in the help file are swallowed, so the map may be empty and the
                // options keep no help text.
                LoadHelp(MapHelp);

                // Load options
                Dictionary<string, List<Option>> MapOptions = new Dictionary<string, List<Option>>();
                foreach (XmlNode node in doc.SelectNodes(@"form/value"))
                {
                    if (opt.Load(node))
                    {
                        // Map help id to help text in SolutionBuilder\help.xml
                        if (!string.IsNullOrEmpty(opt.Help))
                        {
                            string txt = "";
                            // An id not found in the map leaves txt null, so Help becomes null
                            // rather than keeping the id.
                            MapHelp.TryGetValue(opt.Help, out txt);
                            opt.Help = txt;
                        }

                        // Read file value
                        opt.Value = LoadValue(opt);
                        if (OptionType.NUM == opt.OptionType)
                        {
                            opt.Value = opt.FormatNum(opt.Value);
                        }
                        // Clears the dirty flag that the value assignment just set, so freshly
                        // loaded values are not written back on Save.
                        opt.IsDirty = false;

                        _Rows.Add(opt);
                        // Groups options by Name, so the visibility pass can find every option
                        // that shares a name.
                        if (!string.IsNullOrEmpty(opt.Name))
                        {
                            List<Option> opts = null;
                            MapOptions.TryGetValue(opt.Name, out opts);
                            if (opts == null)
                            {
                                opts = new List<Option>();
                                MapOptions.Add(opt.Name, opts);
                            }
                            opts.Add(opt);
                        }
                        opt = new Option(this);
                    }
                }

                // Map VisName with option
                for (int i = 0; i < _Rows.Count; i++)
                {
                    opt = _Rows[i];
                    if (!string.IsNullOrEmpty(opt.VisName))
                    {
                        List<Option> opts = null;
                        if(MapOptions.TryGetValue(opt.VisName, out opts))
                        {
                            foreach (var o in opts)
                            {
                                if (o.VisOptions == null)
                                    o.VisOptions = new List<Option>();
                                o.VisOptions.Add(opt);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                Ret = false;
            }
            Loading = false;

            IsDirty = false;
            // Drops the DrvFiles opened for reading; Save starts a new cache.
            _DrvFiles?.Clear();
            _DrvFiles = null;
            opt = null;
            doc = null;
            return Ret;
        }
        /// <summary>
        /// Fills the map from root/item entries in help.xml, trimming id and text and skipping
        /// entries where either is empty. A duplicate id makes Add throw, and the catch stops
        /// reading the remaining items.
        /// </summary>
        private void LoadHelp(Dictionary<string, string> MapHelp)
        {
            string HelpFile = Path.Combine(Solution.Dir, @"SolutionBuilder\help.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(HelpFile);
                foreach (XmlNode node in doc.SelectNodes("root/item"))
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        string id = Xml.ReadChildElement<string>(node, "id", "").Trim();
                        string txt = Xml.ReadChildElement<string>(node, "text", "").Trim();
                        if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(txt))
                        {
                            MapHelp.Add(id, txt);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Page dirtiness comes only from UndoManager, and false when there is none. The setter
        /// discards its value, so the assignments in Load and in Option.IsDirty have no effect
        /// here.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (UndoManager == null) return false;
                return UndoManager.IsDirty;
            }
            set
            {
            }
        }
        public override bool Save(string FilePath = null)     // FilePath is ignored, as this file path is in Option
        {
            bool Ret = true;

            foreach (Option opt in _Rows)
            {
                // Read-only or clean options are skipped.
                if (!opt.ReadOnly && opt.IsDirty)
                {
                    // SaveValue is evaluated before Ret, so a failed write does not stop the
                    // remaining options from being written; the result is false if any write
                    // failed.
                    Ret = SaveValue(opt) && Ret;
                }
            }

            if (_DrvFiles != null)
            {
                foreach (var kv in _DrvFiles)
                {
                    // Each DrvFile filled by WriteValue is saved under the path it is cached by.
                    if (!kv.Value.Save(kv.Key)) Ret = false;
                }
                _DrvFiles?.Clear();
                _DrvFiles = null;
            }
            return Ret;
        }

        /// <summary>
        /// Normalises slashes and strips a leading $SUPPORTDIR prefix. For
        /// "$SUPPORTDIR//cfg/a.drv", the slashes become backslashes, the loop collapses the doubled
        /// separator, and removing the 12-character "$SUPPORTDIR\" leaves "cfg\a.drv".
        /// </summary>
        public static string FixFilePath(string FilePath)
        {
            FilePath = FilePath.Replace("/", @"\");
            int Len = 0;
            // One Replace pass does not collapse a run of three or more backslashes fully, so it
            // repeats until the length stops changing; "\\\" needs two passes.
            do
            {
                Len = FilePath.Length;
                FilePath = FilePath.Replace(@"\\", @"\");
            } while (Len != FilePath.Length);

            if (FilePath.StartsWith(@"$SUPPORTDIR\", StringComparison.InvariantCultureIgnoreCase))
                FilePath = FilePath.Substring(12);
            return FilePath;
        }
        /// <summary>
        /// The first request for a path decides its cache entry. With Load true, a failed load
        /// caches null, so later reads of that path get null without retrying. With Load false, a
        /// new unloaded DrvFile is cached.
        /// </summary>
        private DrvFile GetDrvFile(string FullFilePath, bool Load)
        {
            if(_DrvFiles == null)
            {
                _DrvFiles = new Dictionary<string, DrvFile>(PathComparer.Default);
            }

            DrvFile Ret = null;
            if (!_DrvFiles.TryGetValue(FullFilePath, out Ret))
            {
                Ret = new DrvFile();
                if (Load && !Ret.Load(FullFilePath))
                    Ret = null;
                _DrvFiles[FullFilePath] = Ret;
            }
            return Ret;
        }
        private string ReadValue(int Index, string FullFilePath, string Name, string DriverSuffix)
        {
            // Files that are not DrvFile types are treated as INI files and read by name.
            if (!DrvFile.IsFileType(FullFilePath))
            {
                // ini file
                return INI.Read(Name, "", FullFilePath);
            }
            DrvFile f = GetDrvFile(FullFilePath, true);
            string Ret = "";
            // The section is the instance name at Index plus the suffix; for example, Index 0 with
            // names ["COM1"] and suffix "_A" reads section "COM1_A". An out-of-range Index or an
            // unloaded file returns "".
            if (Index >= 0 && Index < _DrvInstanceNames.Count)
            {
                f?.TryGetValue(_DrvInstanceNames[Index] + DriverSuffix, Name, out Ret);
            }
            return Ret;
        }
        private bool WriteValue(int Index, string FullFilePath, string Name, string DriverSuffix, string Value)
        {
            if (!DrvFile.IsFileType(FullFilePath))
            {
                // ini file
                return INI.Write(null, Name, Value, FullFilePath) == 0;
            }

            DrvFile f = GetDrvFile(FullFilePath, false);
            // Fails when the file is missing from the cache or Index has no instance name.
            if (f == null || Index < 0 || Index >= _DrvInstanceNames.Count) return false;

            return f.SetValue(_DrvInstanceNames[Index] + DriverSuffix, Name, Value);
        }

        // Load value from *.drv or configvx.ini to Option.Value
        private string LoadValue(Option opt)
        {
            // Options without a name, such as text or image entries, have no stored value.
            if (string.IsNullOrEmpty(opt.Name)) return "";

            string TargetFile = "";
            if (!string.IsNullOrEmpty(opt.TargetFile))
            {
                TargetFile = opt.TargetFile;
            }
            else
            {
                TargetFile = _MainFile;
            }

            // TargetFile and the main file are relative to the solution directory.
            string FullFilePath = Path.Combine(Solution.Dir, TargetFile);
            int i = (opt.Name == null) ? -1 : opt.Name.IndexOf(",");
            // A name like "dir, file" stores one path split into two keys. Only the first comma
            // splits the name. For values "C:\data" and "log.txt", Path.Combine gives
            // "C:\data\log.txt"; if both are empty, the result is "".
            if (i >= 0)
            {
                // get value for directory and file name
                // two variables are used to comput the Value
                string Name1 = opt.Name.Substring(0, i).Trim();
                string Name2 = opt.Name.Substring(i + 1).Trim();

                string Value1 = ReadValue(opt.Index, FullFilePath, Name1, opt.DriverSuffix);
                string Value2 = ReadValue(opt.Index, FullFilePath, Name2, opt.DriverSuffix);
                if (string.IsNullOrEmpty(Value1) && string.IsNullOrEmpty(Value2))
                    return "";
                return Path.Combine(Value1, Value2);
            }
            else
            {
                // get value for name
                return ReadValue(opt.Index, FullFilePath, opt.Name, opt.DriverSuffix);
            }
        }

        // Copy changed  Option.Value to *.drv file or configvx.ini
        private bool SaveValue(Option opt)
        {
            // An unnamed option has nothing to write and counts as success.
            if (string.IsNullOrEmpty(opt.Name)) return true;
            string TargetFile = "";
            if (!string.IsNullOrEmpty(opt.TargetFile))
            {
                TargetFile = opt.TargetFile;
            }
            else
            {
                TargetFile = _MainFile;
            }

            string FullFilePath = Path.Combine(Solution.Dir, TargetFile);
            // Reverses LoadValue's split: "C:\data\log.txt" is written as "C:\data" under the
            // first key and "log.txt" under the second. Both writes are attempted even if the
            // first one fails.
            int i = opt.Name.IndexOf(",");
            if (i >= 0)
            {
                // parse and save to two files
                string Name1 = opt.Name.Substring(0, i).Trim();
                string Name2 = opt.Name.Substring(i + 1).Trim();

                // Save to both files, one of them has empty value if opt.Value is empty
                bool ok = true;
                bool IsValueEmpty = string.IsNullOrEmpty(opt.Value);
                string Value1 = IsValueEmpty ? "": Path.GetDirectoryName(opt.Value);
                string Value2 = IsValueEmpty ? "": Path.GetFileName(opt.Value);

                if (!WriteValue(opt.Index, FullFilePath, Name1, opt.DriverSuffix, Value1))
                    ok = false;
                if (!WriteValue(opt.Index, FullFilePath, Name2, opt.DriverSuffix, Value2))
                    ok = false;
                return ok;
            }

            // not special case, save directly to file
            return WriteValue(opt.Index, FullFilePath, opt.Name, opt.DriverSuffix, opt.Value);
        }
    }
    /// <summary>
    /// Holds one form entry: its layout settings, its validation limits and its current string
    /// value. Load fills every field from a form/value node, and Validate checks a candidate value
    /// against those limits.
    /// </summary>
    public class Option : INotifyPropertyChanged
    {
        public enum ValidateErrorType
        {
            TOO_LONG,
            HAS_INVALID_TEXT,
            MUST_BE_INRANGE,
            MUST_BE_GREATER,
            MUST_BE_SMALLER,
            TOO_MANY_DIGITS,
        }

        /// <summary>
        /// Carries the error kind plus the values needed to word the message. Args stays null when
        /// only the kind is given, until Add creates the list.
        /// </summary>
        public class ValidateError
        {
            public ValidateErrorType Error;
            public List<object> Args;
            public ValidateError(ValidateErrorType _Error)
            {
                Error = _Error;
            }
            public ValidateError(ValidateErrorType _Error, params object[] _Args)
            {
                Error = _Error;
                Args = new List<object>();
                Args.AddRange(_Args);
            }
            public void Add(object Arg)
            {
                if (Args == null) Args = new List<object>();
                Args.Add(Arg);
            }
        }


        /// <summary>
        /// The setter goes through Update, so NUM values are reformatted and the option is marked
        /// dirty.
        /// </summary>
        public string Value { get { return _Value; } set { Update(value); } }
        public string DriverSuffix => _DriverSuffix;

        /// <summary>
        /// TrueFalse options store "TRUE"/"FALSE", which bool.TryParse reads case-insensitively;
        /// other options store "1"/"0", and any nonzero integer counts as checked. Text that fails
        /// to parse reads as unchecked.
        /// </summary>
        public bool Checked
        {
            get
            {
                if (TrueFalse)
                {
                    bool b = false;
                    bool.TryParse(_Value, out b);
                    return b;
                }
                else
                {
                    int ret = 0;
                    int.TryParse(_Value, out ret);
                    return (ret != 0);
                }
            }
            // Writes _Value directly, bypassing Update and FormatNum, and raises "Checked" instead
            // of "Value".
            set
            {
                if (TrueFalse)
                {
                    _Value = value ? "TRUE" : "FALSE";
                }
                else
                {
                    _Value = value ? "1" : "0";
                }
                NotifyPropertyChanged("Checked");
                IsDirty = true;
            }
        }

        public string Name { get { return _Name; } set { _Name = value; } }
        /// <summary>
        /// Zero-based index into the page's DrvInstanceNames, converted from the 1-based XML value.
        /// </summary>
        public int Index { get { return _Index; } }
        /// <summary>
        /// Falls back to Name when no label is given.
        /// </summary>
        public string Label { get { return string.IsNullOrEmpty(_Label) ? _Name : _Label;  } }

        public string Help = "";				// message to display
        public string Picklist = "";			// combo box item file
        public OptionType OptionType;
        public int Column = 0;					// column index (1 or 2)
        public string TargetFile = null;            // target *.drv file to save value
        public string LabelOrientation;	// "above" or "left" when Name is not empty or EDIT
        public FontSize FontSize;			// label font size
        public FontStyle FontStyle = FontStyle.Regular;
        public string FontType;                // font name
        public Color? TextColor = null;
        public int Len = 0;						// maximum char count for EDIT or minimum list width for COMBO
        public bool ReadOnly = false;           // if readonly, user cannot edit value
        public string VisName = null;					// show this option when VisName is visible and its value is in VisValue
        public string VisValue = null;
        public List<Option> VisOptions = null;
        public int Indent = 0;					// shift to right (n spaces)

        public string Cmd = "";
        public string DLL = "";				// file name of SolutionBuilder addin
        public string TDAddin_Func = "";
        public string[] TDAddin_arg = new string[] { "", "" };
        public bool UseMacro = true;            // convert '$(xxx)' to value when this is true

        public string Filter;				// file filter
        public string InitialDir;
        public bool NameOnly = false;			// if true, returned value will not include dir in file/dir path
        public bool CheckFileExist = false;	// if true, value is valid only when file/dir exists
        public bool ShowNewFolder = false;
        public string TargetUrl;           // link url

        // image size
        public int? Width = null;
        public int? Height = null;
        public bool CheckDirty = false;        // TRUE - CMD runs in background to check if solution files are changed

        public OptionPage Page { get { return _Page; } }

        #region internal member
        private string _Value = "";
        private OptionPage _Page;
        private string _DriverSuffix = "";
        private string _Name;
        private int _Index;
        private string _Label;
        private List<string> _InvalidText;
        public double? Max = null;
        public double? Min = null;
        /// <summary>
        /// Digits after the decimal point for NUM values; -1 means none was given.
        /// </summary>
        private int Precision;

        public Picklist PicklistItems = null;

        public bool Button = false;
        public bool TrueFalse = false;
        #endregion

        public Option(OptionPage Page)
        {
            _Page = Page;
            LabelOrientation = "above";
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Always false for read-only or unnamed options, and setting it does nothing for them.
        /// Setting it true also sets the page's flag.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (ReadOnly || string.IsNullOrEmpty(Name)) return false;
                return _IsDirty;
            }
            set
            {
                if (ReadOnly || string.IsNullOrEmpty(Name)) return;
                _IsDirty = value;
                if(_IsDirty)
                {
                    _Page.IsDirty = true;
                }
            }
        }
        private bool _IsDirty;

        // Load from XML file
        public bool Load(XmlNode Root)
        {
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                List<string> InvalidText = null;
                foreach (XmlNode node in Root.ChildNodes)
                {
                    if (XmlNodeType.Element == node.NodeType)
                    {
                        string Name = node.Name;
                        if ("invalidtext" == Name)
                        {
                            InvalidText = ParseInvalidText(node);
                        }
                        else if ("picklist" == Name)
                        {
                            ParsePicklist(node);
                        }
                        else if (node.ChildNodes.Count <= 1)
                        {
                            string txt = node.InnerText.TrimEnd().TrimStart();
                            dict.Add(Name, txt);
                        }
                    }
                }

                OptionType = OptionType.EDIT;
                string txt1;
                if (dict.TryGetValue("type", out txt1))
                {
                    // A type that fails to parse leaves the enum's zero value, not EDIT.
                    Enum.TryParse<OptionType>(txt1, out OptionType);
                }

                _Name = "";
                // A missing name leaves _Name null, which the IsNullOrEmpty checks handle.
                dict.TryGetValue("name", out _Name);

                _Index = 0;
                // The XML index is 1-based: "3" becomes 2. A missing or non-numeric index gives 0,
                // and "0" gives -1, which ReadValue treats as out of range.
                if(dict.TryGetValue("index", out txt1) &&
                    int.TryParse(txt1, out _Index))
                {
                    _Index--;
                }

                _Label = null;
                dict.TryGetValue("label", out _Label);

                // LINK and TEXT need a label, or a name to fall back on. IMAGE, CMD and
                // TDADDIN_FUNC need neither. Every other type needs a name, and a node that lacks
                // the required text is rejected.
                if (OptionType == OptionType.LINK || OptionType == OptionType.TEXT)   // no name specified
                {
                    if (string.IsNullOrEmpty(Label)) return false;
                }
                else if(OptionType.IMAGE != OptionType && OptionType.CMD != OptionType && OptionType.TDADDIN_FUNC != OptionType)
                {
                    if (string.IsNullOrEmpty(_Name)) return false;
                }

                Column = 1;
                if (dict.TryGetValue("column", out txt1))
                {
                    int.TryParse(txt1, out Column);
                }
                // Any value other than 2, including a bad number, becomes column 1.
                if (Column != 2) Column = 1;

                TargetFile = "";
                if (dict.TryGetValue("targetfile", out txt1))
                {
                    TargetFile = OptionPage.FixFilePath(txt1);
                }

                LabelOrientation = "";
                if (dict.TryGetValue("labelorientation", out txt1))
                {
                    LabelOrientation = txt1;
                }

                FontSize = FontSize.normal;
                // "font" is accepted as an alternative element name when "fontsize" is absent.
                if (dict.TryGetValue("fontsize", out txt1) ||
                    dict.TryGetValue("font", out txt1))
                {
                    Enum.TryParse<FontSize>(txt1, true, out FontSize);
                }
                FontStyle = FontStyle.Regular;
                if (dict.TryGetValue("fontstyle", out txt1))
                {
                    Enum.TryParse<FontStyle>(txt1, true, out FontStyle);
                }
                FontType = "";
                if (dict.TryGetValue("fonttype", out txt1))
                {
                    FontType = txt1.Trim();
                }

                TextColor = null;
                if (dict.TryGetValue("textcolor", out txt1))
                {
                    try
                    {
                        ColorConverter cc = new ColorConverter();
                        // Text that ColorConverter cannot read leaves TextColor null.
                        TextColor = (Color)cc.ConvertFromInvariantString(txt1);
                    }
                    catch (Exception)
                    {
                    }
                }

                Len = 0;
                if (dict.TryGetValue("len", out txt1))
                {
                    int.TryParse(txt1, out Len);
                }
                // A missing, non-numeric or zero len becomes 16 for NUM and 127 for every other
                // type.
                if (Len == 0)
                {
                    if (OptionType == OptionType.NUM)
                        Len = 16;
                    else
                        Len = 127;
                }

                ReadOnly = false;
                if (dict.TryGetValue("readonly", out txt1))
                {
                    // The element's presence alone makes the option read-only, whatever its text
                    // says.
                    ReadOnly = true;
                }

                VisName = null;
                if (dict.TryGetValue("visname", out txt1) && !string.IsNullOrEmpty(txt1.Trim()))
                {
                    VisName = txt1.Trim();
                }
                VisValue = null;
                if (dict.TryGetValue("visvalue", out txt1) && !string.IsNullOrEmpty(txt1.Trim()))
                {
                    VisValue = txt1.Trim();
                }

                Indent = 0;
                if (dict.TryGetValue("indent", out txt1))
                {
                    int.TryParse(txt1, out Indent);
                }

                Help = "";
                // A missing help element leaves Help null; OptionPage.Load then looks up only
                // non-empty help ids.
                dict.TryGetValue("help", out Help);
                _InvalidText = InvalidText;

                double dval = 0D;
                Min = null;
                if (dict.TryGetValue("min", out txt1) && double.TryParse(txt1, out dval))
                {
                    Min = dval;
                }

                Max = null;
                if (dict.TryGetValue("max", out txt1) && double.TryParse(txt1, out dval))
                {
                    Max = dval;
                }

                Precision = -1;
                if (dict.TryGetValue("precision", out txt1))
                {
                    int.TryParse(txt1, out Precision);
                }

                CheckDirty = false;
                if (dict.TryGetValue("checkdirty", out txt1))
                {
                    bool.TryParse(txt1, out CheckDirty);
                }

                Cmd = "";
                dict.TryGetValue("cmd", out Cmd);

                DLL = "";
                dict.TryGetValue("dll", out DLL);

                TDAddin_Func = "";
                dict.TryGetValue("function", out TDAddin_Func);

                TDAddin_arg[0] = "";
                TDAddin_arg[1] = "";
                dict.TryGetValue("arg0", out TDAddin_arg[0]);
                dict.TryGetValue("arg1", out TDAddin_arg[1]);

                Button = false;
                if (dict.TryGetValue("button", out txt1))
                {
                    Button = true;
                }

                TrueFalse = false;
                if (dict.TryGetValue("truefalse", out txt1))
                {
                    bool.TryParse(txt1, out TrueFalse);
                }

                Filter = "";
                if (dict.TryGetValue("filter", out txt1))
                {
                    Filter = txt1;
                }

                InitialDir = "";
                if (dict.TryGetValue("initialdir", out txt1))
                {
                    // The element text names an entry read through INI.Read, and the value read,
                    // not the text itself, becomes InitialDir.
                    InitialDir = OptionPage.FixFilePath(INI.Read(null, txt1, ""));
                }

                NameOnly = false;
                if (dict.TryGetValue("nameonly", out txt1))
                {
                    bool.TryParse(txt1, out NameOnly);
                }

                CheckFileExist = false;
                if (dict.TryGetValue("checkfileexist", out txt1))
                {
                    bool.TryParse(txt1, out CheckFileExist);
                }

                ShowNewFolder = false;
                if (dict.TryGetValue("shownewfolder", out txt1))
                {
                    bool.TryParse(txt1, out ShowNewFolder);
                }

                // UseMacro is not reset first, so it keeps its current value when the element is
                // absent.
                if (dict.TryGetValue("usemacro", out txt1))
                {
                    bool.TryParse(txt1, out UseMacro);
                }

                TargetUrl = "";
                if (dict.TryGetValue("targeturl", out txt1))
                {
                    TargetUrl = txt1;
                }

                Width = null;
                if (dict.TryGetValue("width", out txt1))
                {
                    int ival = 0;
                    if (int.TryParse(txt1, out ival))
                    {
                        Width = ival;
                    }
                }

                Height = null;
                if (dict.TryGetValue("height", out txt1))
                {
                    int ival = 0;
                    if (int.TryParse(txt1, out ival))
                    {
                        Height = ival;
                    }
                }

                if (dict.TryGetValue("driver_suffix", out _DriverSuffix))
                {
                    _DriverSuffix.Trim();
                }
                else
                {
                    _DriverSuffix = "";
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the value (unparsable or null gives 0) and formats it in the current culture. The
        /// width pads to the left, but Trim removes that padding, so only the digit count shapes
        /// the result. For Len 8, Precision 2 and "3.14159", the format is "{0,-5:F2}", giving
        /// "3.14". With no precision, "F" uses the culture's default number of decimal places.
        /// </summary>
        public string FormatNum(string NewValue)
        {
            // convert Value to string with length and fixed count digits after dot
            double d = 0;
            if (NewValue != null) double.TryParse(NewValue, out d);

            string fmt;
            if (Len > 0 && Precision >= 0)
            {
                fmt = string.Format("{{0,-{0}:F{1}}}", Len - Precision - 1, Precision);
            }
            else if (Len <= 0 && Precision >= 0)
            {
                fmt = $"{{0:F{Precision}}}";
            }
            else if (Len > 0 && Precision < 0)
            {
                fmt = $"{{0,-{Len}:F}}";
            }
            else
            {
                fmt = "{0:F}";
            }
            return string.Format(fmt, d).Trim();
        }

        // <invalidtext>
        //	  <text>lower</text>  // invalid text, not blank
        //	</invalidtext>
        private List<string> ParseInvalidText(XmlNode node)
        {
            List<string> InvalidText = null;
            foreach (XmlNode node1 in node.ChildNodes)
            {
                if (XmlNodeType.Element == node1.NodeType &&
                    node1.ChildNodes.Count == 1 &&
                    "text" == node1.Name)
                {
                    if (InvalidText == null)
                        InvalidText = new List<string>();
                    InvalidText.Add(node1.InnerText);
                }
            }
            return InvalidText;
        }

        /// <summary>
        /// A picklist holding only text names a picklist file. Otherwise each item becomes a
        /// "name,value" row, with name defaulting to value. Items with an empty value are skipped.
        /// </summary>
        private void ParsePicklist(XmlNode node)
        {
            PicklistItems = null;

            Picklist = "";
            if (node.ChildNodes.Count == 1 && node.ChildNodes[0].NodeType == XmlNodeType.Text)
            {
                Picklist = node.InnerText;
                return;
            }

            // picklist
            Picklist p = new Picklist();
            p.RelativeFilePath = "";

            foreach (XmlNode node1 in node.ChildNodes)
            {
                if ("item" == node1.Name)
                {
                    string Name = Xml.ReadChildElement<string>(node1, "name", "").Trim();
                    string Value = Xml.ReadChildElement<string>(node1, "value", "").Trim();
                    if (!string.IsNullOrEmpty(Value))
                    {
                        if (string.IsNullOrEmpty(Name)) Name = Value;
                        p.Rows.Add(new PicklistRow(p, Name + "," + Value));
                    }
                }
            }
            PicklistItems = p;
        }

        private void Update(string NewValue)
        {
            if (SolutionData.OptionType.NUM == OptionType)
            {
                _Value = FormatNum(NewValue);
            }
            else
            {
                _Value = NewValue;
            }
            NotifyPropertyChanged("Value");
            IsDirty = true;
        }

        // test Name, Value is valid or not (not include "has value when EDIT is disabled" test)
        public ValidateError Validate(string NewValue)
        {
            ValidateError err = null;
            if (ReadOnly) return null;
            if (OptionType.EDIT == OptionType)
            {
                // Every forbidden substring found is reported together, in list order. For the
                // list ["lower","x"] and value "lowerx", the error text is "lower,x". A
                // forbidden-text error takes precedence over the length check.
                if (_InvalidText != null)
                {
                    string InvalidText = "";
                    foreach (string s in _InvalidText)
                    {
                        if (NewValue.IndexOf(s) >= 0)
                        {
                            if (!string.IsNullOrEmpty(InvalidText))
                                InvalidText += ",";
                            InvalidText += s;
                        }
                    }

                    if (!string.IsNullOrEmpty(InvalidText))
                    {
                        err = new ValidateError(ValidateErrorType.HAS_INVALID_TEXT, InvalidText);
                    }
                }

                if (err == null && (NewValue.Length > Len))
                {
                    err = new ValidateError(ValidateErrorType.TOO_LONG, Len, NewValue.Length);
                }
            }
            else if (OptionType.NUM == OptionType)
            {
                bool InRange = true;
                double val = 0;
                // Text that does not parse is checked as 0.
                double.TryParse(NewValue, out val);
                if (Min.HasValue)
                {
                    if (val < Min && Min.HasValue) InRange = false;
                }
                if (Max.HasValue)
                {
                    if (val > Max && Max.HasValue) InRange = false;
                }

                // The error kind shows which bounds exist: both bounds give MUST_BE_INRANGE,
                // otherwise the one bound present gives MUST_BE_GREATER or MUST_BE_SMALLER.
                if (!InRange)
                {
                    if (Min.HasValue && Max.HasValue)
                    {
                        err = new ValidateError(ValidateErrorType.MUST_BE_INRANGE, val, Min.Value, Max.Value);
                    }
                    else if (Min.HasValue)
                    {
                        err = new ValidateError(ValidateErrorType.MUST_BE_GREATER, val, Min.Value);
                    }
                    else if (Max.HasValue)
                    {
                        err = new ValidateError(ValidateErrorType.MUST_BE_SMALLER, val, Max.Value);
                    }
                }
                else
                {
                    int ActualLen = NewValue.Length;
                    int MaxLen = Len;

                    // has dot, allow room for dot and digits after it
                    if (Precision > 0) MaxLen += Precision + 1;

                    if (ActualLen > MaxLen)
                    {
                        err = new ValidateError(ValidateErrorType.TOO_MANY_DIGITS, MaxLen);
                    }
                }
            }
            else if (SolutionData.OptionType.COMBO == OptionType)
            {
                // Combo values are checked only for length.
                int ActualLen = NewValue.Length;
                if (ActualLen > Len)
                {
                    err = new ValidateError(ValidateErrorType.TOO_LONG, Len, ActualLen);
                }
            }
            return err;
        }
    }
}

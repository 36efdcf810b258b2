/*
 * Reads and writes INI settings by loading a whole file into a list of parsed lines, finding or
 * changing one entry, and writing every line back, so comments and line order survive an edit.
 * Calls go through MapFile (macro expansion and path case fixing), then Load and Find, and for
 * changes Save, all under one static lock that also guards the macro table. A macro lookup can
 * itself read the root file through ReadRaw, so expanding text may touch the disk. The INIRead
 * family fills a StringBuilder and returns status codes, and Read, ReadBOOL and ReadLong wrap it
 * to search every section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Console.Shared
{
    /// <summary>
    /// Settings of the suite, kept in INI files ("[section]", "entry=value", ";" comments; an entry
    /// asked for in section "" or "na" is found in any section).
    /// The root file is the file named by the environment variable ZENRELIA_INI (default:
    /// Config.ini beside the program); a read or write with no file, and the file the code names
    /// "\zenrelia.app\config.ini", use it. A macro $NAME ($SUPPORTDIR, $SYSTEMDIR, $DATADIR,
    /// $EXECUTEDIR, $LOGNAME, ...) is the value given by SetMacro, else the environment variable
    /// NAME, else the entry NAME of the root file ($EXECUTEDIR defaults to the program's folder,
    /// $SYSTEMDIR to the folder above it, as SolutionData's SystemDir);
    /// macros are expanded in file names, defaults and values read. The native ini.dll stand-in
    /// does the same.
    /// </summary>
    public static class INI
    {
        public const string DLL = "ini.dll";

        /* Return values, as the native ini.dll gives them */
        public const int LV_NO_ERROR = 0;
        /// <summary>
        /// Given when a value was cut to fit the caller's buffer; INIRead is the one method here
        /// that produces it.
        /// </summary>
        public const int LV_BUFFER_OVERFLOW = 2;
        public const int LV_GENERIC_FILE_IO_ERROR = 6;
        /// <summary>
        /// INIRead sets this internally but turns it into LV_NO_ERROR before returning, so no
        /// caller here receives it.
        /// </summary>
        public const int LV_FILE_NOT_FOUND = 7;

        /// <summary>
        /// Guards _Macros and every load-change-save cycle, so two writes from this process cannot
        /// interleave and lose one another's change.
        /// </summary>
        private static readonly object _Lock = new object();
        /// <summary>
        /// Keys are held as "$NAME" and compared ignoring case; a value here wins over the
        /// environment and the root file.
        /// </summary>
        private static readonly Dictionary<string, string> _Macros = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string ConfigFile
        {
            get
            {
                // Recomputed on every call, so changing the variable at run time takes effect on
                // the next read or write.
                string s = Environment.GetEnvironmentVariable("ZENRELIA_INI");
                if (!string.IsNullOrEmpty(s)) return FixPath(s);
                return FixPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.ini"));
            }
        }

        #region Macros
        public static void SetMacro(string Name, string Value)
        {
            lock (_Lock)
            {
                // The name may come with or without its '$': "supportdir" and "$SupportDir" both
                // become "$SUPPORTDIR". A null Value drops the override so lookups fall back
                // again.
                string key = "$" + Name.TrimStart('$').ToUpperInvariant();
                if (Value == null) _Macros.Remove(key);
                else _Macros[key] = Value;
            }
        }

        /// <summary>
        /// Resolves one "$NAME" key from the SetMacro value, the environment variable NAME, entry
        /// NAME in any section of the root file, and then the two folder defaults; an empty result
        /// anywhere counts as missing, and null makes ExpandMacros leave the text as written.
        /// </summary>
        private static string GetMacro(string key)
        {
            lock (_Lock)
            {
                string v;
                if (_Macros.TryGetValue(key, out v)) return v;
            }
            string name = key.Substring(1);
            string s = Environment.GetEnvironmentVariable(name);
            // The root path goes straight to ReadRaw without MapFile, and the value comes back
            // raw, so no expansion happens inside this lookup; each unresolved macro costs one
            // load of the root file.
            if (string.IsNullOrEmpty(s)) s = ReadRaw(null, name, ConfigFile);
            if (string.IsNullOrEmpty(s) && name == "EXECUTEDIR") s = AppDomain.CurrentDomain.BaseDirectory;
            // Trailing separators are trimmed first so GetDirectoryName yields the parent: a base
            // of "/opt/app/bin/" gives "/opt/app".
            if (string.IsNullOrEmpty(s) && name == "SYSTEMDIR") s = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            return string.IsNullOrEmpty(s) ? null : s;
        }

        /// <summary>
        /// Adds the platform separator unless '\\' or '/' already ends the text; an empty string
        /// becomes just the separator.
        /// </summary>
        private static string WithSlash(string dir)
        {
            if (dir.EndsWith("\\") || dir.EndsWith("/")) return dir;
            return dir + Path.DirectorySeparatorChar;
        }

        /// <summary>Replaces each known $MACRO in the text by its value.</summary>
        public static string ExpandMacros(string text)
        {
            // Text without any '$' is returned as the same instance with no scanning.
            if (string.IsNullOrEmpty(text) || text.IndexOf('$') < 0) return text;
            var sb = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == '$')
                {
                    int j = i + 1;
                    while (j < text.Length && (char.IsLetterOrDigit(text[j]) || text[j] == '_')) j++;
                    // A lone '$' gives j == i + 1 and no lookup; both that and an unknown macro
                    // fall through and are copied one character at a time, name included.
                    string value = j > i + 1 ? GetMacro(text.Substring(i, j - i).ToUpperInvariant()) : null;
                    if (value != null)
                    {
                        // "$SUPPORTDIR\x": the macro already ends with a separator
                        if ((value.EndsWith("\\") || value.EndsWith("/")) && j < text.Length && (text[j] == '\\' || text[j] == '/')) j++;
                        sb.Append(value);
                        // Scanning resumes after the name and any skipped separator; the value is
                        // not scanned again, so a '$' inside it stays as written.
                        i = j;
                        continue;
                    }
                }
                sb.Append(text[i++]);
            }
            return sb.ToString();
        }

        /// <summary>Puts $SUPPORTDIR/$DATADIR/$SYSTEMDIR/$EXECUTEDIR back in front of a path below them.</summary>
        public static string ReplacePathWithMacros(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            // Order sets priority: a path under both $SUPPORTDIR and $SYSTEMDIR gets $SUPPORTDIR,
            // the first match.
            foreach (string m in new[] { "$SUPPORTDIR", "$DATADIR", "$SYSTEMDIR", "$EXECUTEDIR" })
            {
                string dir = GetMacro(m);
                if (string.IsNullOrEmpty(dir)) continue;
                // Both sides use '\\' and the folder gets a trailing separator, so a folder
                // "C:\sol" does not match "C:\solution\x".
                string d = Norm(dir), p = Norm(path);
                if (p.StartsWith(d, StringComparison.OrdinalIgnoreCase))
                    return m + "\\" + path.Substring(dir.Length).TrimStart('\\', '/').Replace('/', '\\');
            }
            return path;
        }

        /// <summary>
        /// On a system whose separator is '/', WithSlash adds '/', which the second Replace turns
        /// back into '\\'.
        /// </summary>
        private static string Norm(string p)
        {
            return WithSlash(p.Replace('/', '\\')).Replace('/', '\\');
        }

        public static string ResolveArtPath(string Path)
        {
            StringBuilder sb = new StringBuilder(1024);
            // The path and a 1024-character buffer go to ConsoleNativeUtil._ResolveArtPath, and
            // whatever it leaves in the builder is returned.
            ConsoleNativeUtil._ResolveArtPath(Path, sb, sb.Capacity);
            return sb.ToString();
        }
        #endregion

        #region Files
        /// <summary>The file a call means: none (and "\zenrelia.app\config.ini") = the root file; macros expanded.</summary>
        public static string MapFile(string file)
        {
            if (string.IsNullOrEmpty(file)) return ConfigFile;
            string f = file.Replace('/', '\\');
            // Matches only a single-level "\<name>.app\config.ini", where the one backslash after
            // the first is the one before config.ini: "\a.app\config.ini" maps to the root file,
            // "\x\a.app\config.ini" does not.
            if (f.EndsWith(".app\\config.ini", StringComparison.OrdinalIgnoreCase) && f.StartsWith("\\") && f.IndexOf('\\', 1) == f.LastIndexOf('\\'))
                return ConfigFile;
            // Macros are expanded on the text as given, before separators are fixed.
            return FixPath(ExpandMacros(file));
        }

        /// <summary>'\' made the platform's separator; on a file system that minds case, each part that doesn't exist is looked up ignoring case.</summary>
        public static string FixPath(string path)
        {
            // Where the separator is '\\' the path is returned unchanged; only '/'-separator
            // systems get the case search.
            if (Path.DirectorySeparatorChar != '/' || string.IsNullOrEmpty(path)) return path;
            string p = path.Replace('\\', '/');
            // A path that already exists as written skips the per-part search.
            if (File.Exists(p) || Directory.Exists(p)) return p;
            string[] parts = p.Split('/');
            // An absolute path starts the walk at "/", a relative one at the current folder.
            string cur = p.StartsWith("/") ? "/" : "";
            for (int i = 0; i < parts.Length; i++)
            {
                // Empty parts from "//" or a leading or trailing '/' are skipped, so repeated
                // separators collapse.
                if (parts[i].Length == 0) continue;
                string cand = cur.Length == 0 ? parts[i] : (cur.EndsWith("/") ? cur : cur + "/") + parts[i];
                if (!File.Exists(cand) && !Directory.Exists(cand))
                {
                    string dir = cur.Length == 0 ? "." : cur;
                    // When the parent is missing or nothing matches ignoring case, the part is
                    // kept as written and later parts build on it.
                    if (Directory.Exists(dir))
                        foreach (string e in Directory.GetFileSystemEntries(dir))
                            if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase))
                            {
                                cand = cur.Length == 0 ? Path.GetFileName(e) : (cur.EndsWith("/") ? cur : cur + "/") + Path.GetFileName(e);
                                // The first entry, in GetFileSystemEntries order, that matches
                                // ignoring case is used when several differ only in case.
                                break;
                            }
                }
                cur = cand;
            }
            // A trailing '/' on the input is kept on the result.
            return p.EndsWith("/") && !cur.EndsWith("/") ? cur + "/" : cur;
        }

        /// <summary>
        /// Text is what Save writes back; Section is the section the line lies in (a header carries
        /// its own name); Key and Value are set on entry lines only.
        /// </summary>
        private class IniLine { public string Section; public string Key; public string Value; public string Text; }

        /// <summary>
        /// Reads with Encoding.Default; a missing file gives an empty list, so a read finds nothing
        /// and a write creates the file.
        /// </summary>
        private static List<IniLine> Load(string path)
        {
            var lines = new List<IniLine>();
            if (!File.Exists(path)) return lines;
            // Lines before the first header belong to section "".
            string section = "";
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                var l = new IniLine { Text = raw, Section = section };
                string t = raw.Trim();
                // The name is trimmed, so "[ Main ]" gives "Main" and "[]" gives section "".
                if (t.StartsWith("[") && t.EndsWith("]"))
                    l.Section = section = t.Substring(1, t.Length - 2).Trim();
                else if (t.Length > 0 && t[0] != ';' && t.IndexOf('=') > 0)
                {
                    // Only lines with '=' after at least one character are entries; comments,
                    // blank lines and "=x" stay as text with no Key. The split is at the first
                    // '=', so "a=b=c" gives key "a", value "b=c".
                    int eq = t.IndexOf('=');
                    l.Key = t.Substring(0, eq).Trim();
                    l.Value = t.Substring(eq + 1).Trim();
                }
                lines.Add(l);
            }
            return lines;
        }

        private static bool AnySection(string section)
        {
            // Null, "" or "na" in any case means search every section.
            return string.IsNullOrEmpty(section) || section.Equals("na", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the first match in file order, so with duplicates the earliest wins, and a
        /// search of every section takes the first section holding the entry.
        /// </summary>
        private static IniLine Find(List<IniLine> lines, string section, string entry)
        {
            bool any = AnySection(section);
            foreach (var l in lines)
                if (l.Key != null && (any || string.Equals(l.Section, section, StringComparison.OrdinalIgnoreCase)) && string.Equals(l.Key, entry, StringComparison.OrdinalIgnoreCase))
                    return l;
            return null;
        }

        /// <summary>
        /// Loads the file afresh on each call; nothing is cached.
        /// </summary>
        private static string ReadRaw(string section, string entry, string path)
        {
            lock (_Lock)
            {
                var l = Find(Load(path), section, entry);
                return l == null ? null : l.Value;
            }
        }
        #endregion

        #region Native style
        /// <summary>
        /// Reads an entry into Return; with no entry the default is returned with its macros
        /// expanded (INIRead("", "", "$SUPPORTDIR\\", ...)).
        /// </summary>
        public static int INIRead(string Section, string Entry, string Default, StringBuilder Return, int ReturnSize, string FileName = null)
        {
            string value = null;
            int rc = LV_NO_ERROR;
            // An empty Entry skips the file entirely, so INIRead("", "", "$SUPPORTDIR\\", ...)
            // just expands the default.
            if (!string.IsNullOrEmpty(Entry))
            {
                string path = MapFile(FileName);
                // A missing file leaves value null, so the default is used.
                if (!File.Exists(path)) rc = LV_FILE_NOT_FOUND;
                else value = ReadRaw(Section, Entry, path);
            }
            // A found empty value is kept; the default applies only when the entry is missing, and
            // either one is expanded.
            value = ExpandMacros(value ?? Default ?? "");
            // ReturnSize counts a terminator as a C buffer would: with 4, "abcdef" becomes "abc"
            // and LV_BUFFER_OVERFLOW; 0 or less means no cut.
            if (value.Length >= ReturnSize && ReturnSize > 0)
            {
                value = value.Substring(0, ReturnSize - 1);
                rc = LV_BUFFER_OVERFLOW;
            }
            Return.Length = 0;
            Return.Append(value);
            // A missing file is reported as success, with the default in Return.
            return rc == LV_FILE_NOT_FOUND ? LV_NO_ERROR : rc;
        }

        public static int INIReadLong(string Section, string Entry, int Default, ref int Value, string FileName = null)
        {
            var sb = new StringBuilder(256);
            // The default goes in as text so a missing entry parses back to it; a value such as
            // "12.5" or "abc" also gives Default.
            int rc = INIRead(Section, Entry, Default.ToString(), sb, sb.Capacity, FileName);
            int v;
            Value = int.TryParse(sb.ToString().Trim(), out v) ? v : Default;
            return rc;
        }

        public static int INIReadFloat(string Section, string Entry, float Default, ref float Value, string FileName = null)
        {
            var sb = new StringBuilder(256);
            // Invariant culture on both sides keeps '.' as the decimal point whatever the
            // machine's locale.
            int rc = INIRead(Section, Entry, Default.ToString(System.Globalization.CultureInfo.InvariantCulture), sb, sb.Capacity, FileName);
            float v;
            Value = float.TryParse(sb.ToString().Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : Default;
            return rc;
        }

        public static bool INIReadBOOL(string Section, string Entry, string Default, string FileName = null)
        {
            var sb = new StringBuilder(256);
            // The status code is dropped; a value that was cut is still passed to IsTrue.
            INIRead(Section, Entry, Default, sb, sb.Capacity, FileName);
            return IsTrue(sb.ToString());
        }

        private static bool IsTrue(string s)
        {
            s = (s ?? "").Trim();
            // TRUE, YES and ON in any case are true, as is any nonzero whole number such as "1" or
            // "-2"; "0", "", "1.0" and "FALSE" are false.
            return s.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || s.Equals("YES", StringComparison.OrdinalIgnoreCase)
                || s.Equals("ON", StringComparison.OrdinalIgnoreCase) || (s.Length > 0 && s.TrimStart('-').Length > 0 && long.TryParse(s, out long n) && n != 0);
        }
        #endregion

        #region Read / Write
        /// <summary>Reads an entry of the file (default: the solution's ini); with no entry the default is expanded.</summary>
        public static string Read(string Entry, string Default = "", string File = "")
        {
            // Section "" searches every section; values longer than 4095 characters are cut.
            var sb = new StringBuilder(4096);
            INIRead("", Entry, Default, sb, sb.Capacity, File);
            return sb.ToString();
        }

        public static bool ReadBOOL(string Entry, bool Default, string File = "")
        {
            // The default travels as "TRUE" or "FALSE" so a missing entry comes back through
            // IsTrue as the same bool.
            string s = Read(Entry, Default ? "TRUE" : "FALSE", File);
            return IsTrue(s);
        }

        public static int ReadLong(string Entry, int Default, string File = "")
        {
            int v;
            // An unparsable value falls back to Default.
            return int.TryParse(Read(Entry, Default.ToString(), File).Trim(), out v) ? v : Default;
        }

        /// <summary>Writes an entry (a new one goes at the end of its section, or of the file for section "" / "na"); 0 on success.</summary>
        public static int Write(string Section, string Entry, string Value, string FileName = null)
        {
            // Every call reloads and rewrites the whole file; an existing entry is rewritten as
            // "key=value", losing its original spacing.
            string path = MapFile(FileName);
            section(ref Section);
            try
            {
                lock (_Lock)
                {
                    var lines = Load(path);
                    var l = Find(lines, Section, Entry);
                    if (l != null)
                    {
                        l.Value = Value ?? "";
                        l.Text = l.Key + "=" + l.Value;
                    }
                    else
                    {
                        int at = lines.Count;
                        // A new entry in a named section goes after the last line tagged with that
                        // section, which includes comments and blank lines before the next header;
                        // with no header, one is appended and the entry follows it.
                        if (!AnySection(Section))
                        {
                            int head = lines.FindIndex(x => x.Key == null && string.Equals(x.Section, Section, StringComparison.OrdinalIgnoreCase));
                            if (head < 0)
                                lines.Add(new IniLine { Section = Section, Text = "[" + Section + "]" });
                            else
                            {
                                at = head + 1;
                                while (at < lines.Count && string.Equals(lines[at].Section, Section, StringComparison.OrdinalIgnoreCase)) at++;
                            }
                            if (head < 0) at = lines.Count;
                        }
                        // For section "" or "na" with no match anywhere, the entry goes at the end
                        // of the file, inside whichever section the file ends with.
                        lines.Insert(at, new IniLine { Section = Section, Key = Entry, Value = Value ?? "", Text = Entry + "=" + (Value ?? "") });
                    }
                    // Every line is written back with "\r\n" endings.
                    Save(path, lines);
                }
                return LV_NO_ERROR;
            }
            catch (IOException) { return LV_GENERIC_FILE_IO_ERROR; }
            catch (UnauthorizedAccessException) { return LV_GENERIC_FILE_IO_ERROR; }
        }

        /// <summary>
        /// A null section becomes "", which AnySection treats as every section.
        /// </summary>
        private static void section(ref string Section) { Section = Section ?? ""; }

        /// <summary>Removes an entry; returns 0 on success.</summary>
        public static int Remove(string Section, string Entry, string FileName)
        {
            string path = MapFile(FileName);
            section(ref Section);
            try
            {
                lock (_Lock)
                {
                    var lines = Load(path);
                    var l = Find(lines, Section, Entry);
                    // A missing entry counts as success and the file is left unwritten.
                    if (l == null) return LV_NO_ERROR;
                    lines.Remove(l);
                    Save(path, lines);
                }
                return LV_NO_ERROR;
            }
            catch (IOException) { return LV_GENERIC_FILE_IO_ERROR; }
        }

        private static void Save(string path, List<IniLine> lines)
        {
            string dir = Path.GetDirectoryName(path);
            // Creates the parent folder so a write to a path in a new folder succeeds.
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            var sb = new StringBuilder();
            foreach (var l in lines) sb.Append(l.Text).Append("\r\n");
            File.WriteAllText(path, sb.ToString(), Encoding.Default);
        }

        /// <summary>The DBPreload list is written as it was built ("a>>b>>"), with its macros in place.</summary>
        public static void FixDBPreloadForWrite(StringBuilder sb)
        {
            string s = sb.ToString();
            sb.Length = 0;
            // ReplacePathWithMacros matches the start of the whole string, so in "a>>b>>" only a's
            // leading folder can become a macro.
            sb.Append(ReplacePathWithMacros(s));
        }
        #endregion

        #region Solution kind (entries of the solution's zenrelia.ini)
        public static string GetSystemType(string File)
        {
            // Section "" is searched, so SystemType comes from whichever section first holds it; a
            // null File means the root file.
            return Read("SystemType", "", File ?? "");
        }

        public static bool IsSystemWINPLC(string SystemType)
        {
            return string.Equals((SystemType ?? "").Trim(), "WINPLC", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsSolutionBcTS()
        {
            return GetSystemType(null).IndexOf("BcTS", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// These tests match a substring in any case, so any SystemType containing "cas" counts as
        /// CAS.
        /// </summary>
        public static bool IsSolutionCAS()
        {
            return GetSystemType(null).IndexOf("CAS", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsSolutionPackOrModule()
        {
            string t = GetSystemType(null);
            return t.IndexOf("Pack", StringComparison.OrdinalIgnoreCase) >= 0 || t.IndexOf("Module", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsApplicationBattery()
        {
            // A non-empty BatteryType alone is enough, whatever SystemType holds.
            return IsSolutionBcTS() || IsSolutionPackOrModule() || Read("BatteryType", "", "").Length > 0;
        }

        public static bool IsSolutionDistributed()
        {
            // True when RemoteSupportDir is non-empty after macro expansion.
            return ReadRemoteSupportDir().Length > 0;
        }

        public static string ReadRemoteSupportDir()
        {
            return Read("RemoteSupportDir", "", "");
        }

        public static bool ShowGreenLimit()
        {
            // True when the entry is missing.
            return ReadBOOL("ShowGreenLimit", true);
        }

        /// <summary>The development switch ENABLE_1KHZ (1 kHz rates without the 1 kHz licence); Support1KHz is the solution's own setting.</summary>
        public static bool IsEnable1KHz()
        {
            return ReadBOOL("ENABLE_1KHZ", false);
        }

        /// <summary>
        /// Checks that a solution folder (or a file in it) can be opened: it must exist and hold
        /// zenrelia.ini. ExitCode 2 = not found, 3 = no zenrelia.ini.
        /// </summary>
        public static bool CheckSupportDir(string SupportDir, ref int ExitCode, ref string Err)
        {
            // Goes through MapFile, so macros and the root-file name are resolved; a file path is
            // then reduced to its folder.
            string dir = MapFile(SupportDir);
            if (File.Exists(dir)) dir = Path.GetDirectoryName(dir);
            if (!Directory.Exists(dir))
            {
                ExitCode = 2;
                Err = "Solution folder not found: " + SupportDir;
                return false;
            }
            // Only the folder's own file is checked, not one in a folder above it.
            if (!File.Exists(Path.Combine(dir, "zenrelia.ini")))
            {
                ExitCode = 3;
                Err = "Not a solution folder (no zenrelia.ini): " + SupportDir;
                return false;
            }
            // Err is left as it was on success.
            ExitCode = 0;
            return true;
        }
        #endregion
    }
}

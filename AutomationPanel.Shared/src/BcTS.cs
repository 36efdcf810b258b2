/*
 * Holds size limits of the real-time system and the helpers of multi-circuit solutions. The
 * circuit list is read again from Circuits.xml on each call, and a circuit's position in that list
 * is the index used to name its element of an array channel, "Name[index]". Reads and writes of
 * those elements go through the RDB calls by name, trying the string field before the numeric
 * "dEU" field. Each circuit also has its own settings file, $SUPPORTDIR\<circuit>.ini, and
 * calculation file, CctUser_<circuit>.dat, created, renamed and deleted here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Console.Shared
{
    /// <summary>Size limits of the real-time system (buffers, names, tables).</summary>
    public static class calneNixLimits
    {
        public const int MAX_CHANNAME_CHARS = 64;
        public const int MAX_CHANNAME_BYTES_TM = 64;
        public const int MAXPARAMIDLEN = 64;
        public const int MAX_VS_LENGTH = 4096;
        public const int MAX_FILENAME_CHARS = 260;
        public const int MAX_PROCEDURE_NAME_CHARS = 64;
        public const int MAX_DEFINED_PROCEDURES = 256;
        public const int MAX_PROC_LINES = 2000;
        public const int MAX_NONPAUSE_LINES = 2000;
        public const int MAXLOGGEDPARAMS = 2000;
        public const int MAX_LOGS = 32;
        public const int MAX_DATABASE_FILES = 32;
        public const int MAX_DYNAMIC_CALC_FILES = 64;
        public const int MAX_DYNAMIC_CALC_LENGTH = 4096;
        public const int MAX_DYNCALC_LINES = 2000;
        public const int MAX_INTER_VARS = 500;
        public const int MAX_LIMIT_GROUPS = 64;
        public const int MAX_DQ_GROUPS = 64;
        public const int MAX_PID_GROUPS = 64;
        public const int MAX_LOOKUP_TABLES = 256;
        public const int MAX_LOOKUP_TABLE_ROWS = 1000;
        public const int MAX_MODE_PAIRS = 64;
        public const int MAX_UVL_CHANNELS = 500;
        public const int MAX_SCHEDULE_ROWS = 1000;
        public const int MAX_SCHEDULE_COLS = 100;
        public const int MAX_SCHEDULE_CELL_EDIT_ROWS = 1000;
        public const int MAX_ROWS_UNDO_REDO = 1000;
        public const int MAX_ARRAY_CHANNELS_BATTERY = 256;
        public const int MAX_PACK_CIRCUITS = 256;
        public const int MAX_MODULE_CIRCUITS = 256;
        public const int MAX_CELLSYNC_CIRCUITS = 256;
        public const int MAX_CELLNSYNC_CIRCUITS = 256;
    }

    /// <summary>
    /// Multi-circuit (battery test) solutions: the circuits are listed in $SUPPORTDIR\Circuits.xml
    /// (circuits/circuit/name); a circuit index is the position in that list (0 = first); a
    /// per-circuit channel is an array channel, element "Name[index]".
    /// </summary>
    public static class BcTS
    {
        /// <summary>The names (IDs) of the circuits, in file order.</summary>
        public static string[] GetCircuitNames()
        {
            // Stays empty when the file is missing or is not well-formed XML; only XmlException is
            // caught, so IO errors reach the caller.
            var names = new List<string>();
            try
            {
                string file = INI.MapFile("$SUPPORTDIR\\Circuits.xml");
                if (File.Exists(file))
                {
                    // With no resolver, the document's DTD or external entities are not fetched
                    // while it loads.
                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(file);
                    // Every circuit node adds one entry, so position i in the result is the i-th
                    // circuit node in file order.
                    foreach (XmlNode n in doc.SelectNodes("circuits/circuit"))
                        names.Add(Xml.ReadChildElement(n, "name", ""));
                }
            }
            catch (XmlException) { }
            return names.ToArray();
        }

        public static string GetCircuitIDFromIndex(int Index)
        {
            // The file is read again on every call; nothing is cached.
            string[] names = GetCircuitNames();
            // An out-of-range index, such as -1 or 4 with four circuits, gives "".
            return Index >= 0 && Index < names.Length ? names[Index] : "";
        }

        /// <summary>The index of a circuit; -1 when there is no such circuit.</summary>
        public static int GetCircuitIndex(string CircuitID)
        {
            if (string.IsNullOrEmpty(CircuitID)) return -1;
            // The comparison ignores case, and with duplicate names the first one wins; FindIndex
            // gives -1 when nothing matches.
            return Array.FindIndex(GetCircuitNames(), x => string.Equals(x, CircuitID, StringComparison.OrdinalIgnoreCase));
        }

        public static string GetCircuitIniPath(string CircuitID)
        {
            // The path is built whether or not the file exists; "C1" maps $SUPPORTDIR\C1.ini.
            return INI.MapFile("$SUPPORTDIR\\" + CircuitID + ".ini");
        }

        public static bool IsSystemPack()
        {
            // This is a substring match that ignores case, so a system type such as "BatteryPack"
            // counts.
            return INI.GetSystemType(null).IndexOf("Pack", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string BaseName(string Name)
        {
            // Strips any element index: "Volt[3]" gives "Volt", and "Volt" stays as it is.
            int b = Name.IndexOf('[');
            return b < 0 ? Name : Name.Substring(0, b);
        }

        /// <summary>True for a channel with more than one element (given with or without an index).</summary>
        public static bool IsArrayChannel(string Name)
        {
            if (string.IsNullOrEmpty(Name)) return false;
            // A missing native RDB library makes every name a non-array channel instead of
            // throwing.
            try { return RDB.RDBGetNumArrayFields(BaseName(Name)) > 1; }
            catch (DllNotFoundException) { return false; }
        }

        /// <summary>True for an array channel with an element per circuit.</summary>
        public static bool IsCircuitArrayChannel(string Name)
        {
            if (!IsArrayChannel(Name)) return false;
            int n = GetCircuitNames().Length;
            // The channel needs at least one element per circuit: with four circuits, an 8-element
            // channel counts and a 2-element one does not.
            return n > 0 && RDB.RDBGetNumArrayFields(BaseName(Name)) >= n;
        }

        public static string FormatCirAryChanName(string Name, int CircuitIndex)
        {
            // Any index already in Name is replaced: ("Volt[2]", 1) gives "Volt[1]"; CircuitIndex
            // is not range-checked.
            return string.Format("{0}[{1}]", BaseName(Name), CircuitIndex);
        }

        /// <summary>The element of an array channel for a circuit; other names (and index -1) stay as they are.</summary>
        public static string GetBcTSChannelName(string Name, int CircuitIndex = -1)
        {
            // ("Volt", 2) for an array channel gives "Volt[2]"; a scalar "Temp", or "Volt[1]"
            // already indexed, comes back unchanged.
            if (string.IsNullOrEmpty(Name) || CircuitIndex < 0 || Name.IndexOf('[') >= 0 || !IsArrayChannel(Name)) return Name;
            return FormatCirAryChanName(Name, CircuitIndex);
        }

        public static string GetCircuitChanStrValue(string Name, int CircuitIndex)
        {
            // The buffer holds at least 256 characters, even when the RDB maximum is smaller.
            var sb = new StringBuilder(Math.Max(RDB.MaxStrLength, 256));
            string chan = CircuitIndex < 0 ? Name : FormatCirAryChanName(Name, CircuitIndex);
            // The string field is tried first; when that fails, the numeric value is formatted in
            // the invariant culture, and "" comes back when both reads fail.
            if (RDB.RDBGetHandleRead(chan, "String Value", sb) == 0) return sb.ToString();
            double d = 0;
            return RDB.RDBGetHandleRead(chan, "dEU", ref d) == 0 ? d.ToString(System.Globalization.CultureInfo.InvariantCulture) : "";
        }

        public static int GetCircuitChanIntValue(string Name, int CircuitIndex)
        {
            double d = 0;
            string chan = CircuitIndex < 0 ? Name : FormatCirAryChanName(Name, CircuitIndex);
            // Math.Round rounds halves to even, so 2.5 gives 2; a failed read also gives 0.
            return RDB.RDBGetHandleRead(chan, "dEU", ref d) == 0 ? (int)Math.Round(d) : 0;
        }

        /// <summary>The value of a channel element for a circuit as text (empty when it can't be read).</summary>
        public static string GetCellChannelValue(string Name, int CircuitIndex)
        {
            // The name is already resolved to its element, so -1 keeps it from being indexed a
            // second time.
            return GetCircuitChanStrValue(GetBcTSChannelName(Name, CircuitIndex), -1);
        }

        public static short SetCircuitChanInt(string Name, int CircuitIndex, int Value)
        {
            // The integer is written through the numeric write as a double.
            return RDB.RDBGetHandleWriteDouble(FormatCirAryChanName(Name, CircuitIndex), Value);
        }

        public static short SetCircuitChanStr(string Name, int CircuitIndex, string Value)
        {
            // A null value is written as an empty string.
            return RDB.RDBGetHandleWriteStr(FormatCirAryChanName(Name, CircuitIndex), Value ?? "");
        }

        public static short SetCircuitChannel(string Name, int CircuitIndex, string Value)
        {
            return SetCircuitChanStr(Name, CircuitIndex, Value);
        }

        /// <summary>Writes to a circuit's element the value of another channel (named by Source).</summary>
        public static short SetCircuitChanChan(string Name, int CircuitIndex, string Source)
        {
            double d = 0;
            // When the source cannot be read, nothing is written and -1 comes back.
            if (RDB.RDBGetHandleRead(Source, "dEU", ref d) != 0) return -1;
            return RDB.RDBGetHandleWriteDouble(FormatCirAryChanName(Name, CircuitIndex), d);
        }

        /// <summary>The name of the test a circuit runs ("" when none).</summary>
        public static string GetCircuitTest(int CircuitIndex)
        {
            return CircuitIndex < 0 ? "" : GetCircuitChanStrValue("vsTestName", CircuitIndex);
        }

        #region Circuit calculation files and settings
        private static string CalcFile(string CircuitID)
        {
            // "C1" maps $SUPPORTDIR\Calculations\10Hz\CctUser_C1.dat.
            return INI.MapFile("$SUPPORTDIR\\Calculations\\10Hz\\CctUser_" + CircuitID + ".dat");
        }

        /// <summary>True for a circuit's own calculation file (CctUser_&lt;circuit&gt;.dat).</summary>
        public static bool IsCircuitCalcFile(string FileName)
        {
            return FileName != null && FileName.StartsWith("CctUser_", StringComparison.OrdinalIgnoreCase) && FileName.EndsWith(".dat", StringComparison.OrdinalIgnoreCase);
        }

        public static bool CreateNewCircuitCalculationFile(string CircuitID)
        {
            string f = CalcFile(CircuitID);
            // An existing file is never overwritten; otherwise the folder is created if needed and
            // an empty file is written.
            if (File.Exists(f)) return false;
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, "", Encoding.Default);
            return true;
        }

        public static bool DeleteCircuitCalculationFile(string CircuitID)
        {
            string f = CalcFile(CircuitID);
            if (!File.Exists(f)) return false;
            File.Delete(f);
            return true;
        }

        public static bool RenameCircuitCalculationFile(string OldCircuitID, string NewCircuitID)
        {
            string from = CalcFile(OldCircuitID), to = CalcFile(NewCircuitID);
            // Fails, without moving anything, when the old file is missing or the new name is
            // already taken.
            if (!File.Exists(from) || File.Exists(to)) return false;
            File.Move(from, to);
            return true;
        }

        /// <summary>
        /// The channel database files holding per-circuit parameters: every file (other than the
        /// system ones cct, userdefined, p_cct and can) with a circuit array channel; names without
        /// extension unless FullPath.
        /// </summary>
        public static string[] GetBRIRIBEXParameterDBFiles(bool FullPath)
        {
            var files = new List<string>();
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Compared in lower case, so "CCT" is excluded too.
            string[] system = { "cct", "userdefined", "p_cct", "can" };
            foreach (string chan in RDB.ChannelNames)
            {
                string db;
                // Channels whose database file cannot be read, or is empty, are skipped.
                if (RDB.RDBGetDBFile(chan, out db) != 0 || string.IsNullOrEmpty(db)) continue;
                string name = Path.GetFileNameWithoutExtension(db);
                // Each file name is kept once, ignoring case; with FullPath, the path of the first
                // channel found in that file is returned.
                if (name.Length == 0 || Array.IndexOf(system, name.ToLowerInvariant()) >= 0 || names.Contains(name)) continue;
                // This check reads Circuits.xml again for each candidate channel.
                if (!IsCircuitArrayChannel(chan)) continue;
                names.Add(name);
                files.Add(FullPath ? db : name);
            }
            return files.ToArray();
        }

        /// <summary>Gives a circuit a battery (its previous one is kept in vsBattIDPrev) and, when given, the specimen in the circuit's settings.</summary>
        public static void SetCircuitBatteryID(string CircuitID, string BatteryID, string Specimen, int CircuitIndex, bool ResetFormFields = true, bool Confirm = false)
        {
            // The old battery ID is saved in vsBattIDPrev before vsBattID is overwritten; in the
            // other order, the previous value would be lost.
            SetCircuitChanStr("vsBattIDPrev", CircuitIndex, GetCircuitChanStrValue("vsBattID", CircuitIndex));
            SetCircuitChanStr("vsBattID", CircuitIndex, BatteryID);
            string ini = GetCircuitIniPath(CircuitID);
            // The empty section argument is passed to INI.Write as it stands, with the circuit's
            // settings file as the target.
            INI.Write("", "BatteryID", BatteryID, ini);
            if (!string.IsNullOrEmpty(Specimen)) INI.Write("", "Specimen", Specimen, ini);
        }

        /// <summary>Writes the entries of a circuit's settings file to the circuit's channel elements.</summary>
        public static void ReloadChannelsFromINI(string CircuitID)
        {
            int idx = GetCircuitIndex(CircuitID);
            string ini = GetCircuitIniPath(CircuitID);
            // Does nothing when the circuit is not in the list or has no settings file.
            if (idx < 0 || !File.Exists(ini)) return;
            foreach (string line in File.ReadAllLines(ini, Encoding.Default))
            {
                int eq = line.IndexOf('=');
                // Skips comment lines, section headers, lines without '=' and lines whose '=' is
                // the first character.
                if (eq <= 0 || line.TrimStart().StartsWith(";") || line.TrimStart().StartsWith("[")) continue;
                string chan = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                // Only keys that are array channels are written; other keys in the file are
                // ignored.
                if (!IsArrayChannel(chan)) continue;
                double d;
                // "3.5" parses in the invariant culture and is written as a number; text that does
                // not parse, such as "abc", is written as a string.
                if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    RDB.RDBGetHandleWriteDouble(FormatCirAryChanName(chan, idx), d);
                else
                    SetCircuitChanStr(chan, idx, value);
            }
        }

        /// <summary>Adds the lines of a pick list file to a combo box.</summary>
        public static void FillComboboxFromFile(ref DevExpress.XtraEditors.Repository.RepositoryItemComboBox Combo, string FilePath)
        {
            string f = INI.MapFile(FilePath);
            if (!File.Exists(f)) return;
            // Lines are trimmed and blank ones dropped; duplicates and items already in the combo
            // box are not checked.
            foreach (string line in File.ReadAllLines(f, Encoding.Default))
                if (line.Trim().Length > 0) Combo.Items.Add(line.Trim());
        }
        #endregion

        /// <summary>Seconds as [d.]hh:mm:ss with the given number of decimals.</summary>
        public static string GetTimeFormat(double Seconds, int Decimals)
        {
            // NaN, RMISS and any larger value all show as the missing-value text.
            if (double.IsNaN(Seconds) || Seconds >= RDB.RMISS) return RDB.RMISS_TEXT;
            bool neg = Seconds < 0;
            var ts = TimeSpan.FromSeconds(Math.Abs(Seconds));
            // The day part appears only from one day up: 90061.25 s gives "1.01:01:01", and with 2
            // decimals ".25" is appended.
            string s = (ts.Days > 0 ? ts.Days + "." : "") + string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
            if (Decimals > 0)
            {
                // The fraction is formatted on its own, and Substring(1) drops its leading "0", so
                // 0.25 becomes ".25".
                double frac = Math.Abs(Seconds) - Math.Floor(Math.Abs(Seconds));
                s += frac.ToString("F" + Decimals, System.Globalization.CultureInfo.InvariantCulture).Substring(1);
            }
            // The sign is added after formatting the absolute value, so -61.5 s with 1 decimal
            // gives "-00:01:01.5".
            return (neg ? "-" : "") + s;
        }
    }
}

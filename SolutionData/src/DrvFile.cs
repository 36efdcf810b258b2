/*
 * Reads and writes a comma-separated driver file in which each line holds an instance, a name, a
 * value and a trailing field, and keeps the values in memory keyed by "instance,name". Load passes
 * each line through SplitConfigDrvLine into the map and the set of instance names. Callers then
 * read or change values with TryGetValue and SetValue, and Save merges the map back into the same
 * file. Save re-reads that file rather than writing from memory alone, so lines it does not know
 * are kept. RemoveDriver works on the file directly and touches no loaded instance.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SolutionData
{

    public class DrvFile
    {

        /// <summary>
        /// The key is instance and name joined by a comma, as built by TryGetValue and SetValue,
        /// and is compared case-sensitively, unlike DrvInstanceNames.
        /// </summary>
        private Dictionary<string, string> _MapValues = new Dictionary<string, string>();

        public HashSet<string> DrvInstanceNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);


        public static bool IsFileType(string FilePath)
        {
            return Path.GetExtension(FilePath).Equals(".drv", StringComparison.InvariantCultureIgnoreCase);
        }


        /// <summary>
        /// Splits on commas, but when the third field starts with a quote, the text up to the
        /// closing quote becomes the value so commas inside it survive. Example: A,B,"x,y",5 splits
        /// naively into five pieces; the first comma after the opening quote lies before the
        /// closing quote, so the result is A, B, x,y and 5.
        /// </summary>
        private string[] SplitConfigDrvLine(string Line)
        {
            string[] Splits = Line.Split(',');
            if (Splits.Length >= 3 && Splits[2].Length > 0 && Splits[2][0] == '"')
            {
                int quotePos = Line.IndexOf('"');
                if (quotePos >= 0)
                {
                    int QuotePos2 = Line.IndexOf('"', quotePos + 1);
                    if (QuotePos2 > quotePos)
                    {
                        int commaPos = Line.IndexOf(',', quotePos + 1);
                        if (commaPos < QuotePos2)
                        {
                            commaPos = Line.IndexOf(',', QuotePos2 + 1);
                            if (commaPos > QuotePos2)
                            {
                                // Everything after the comma that follows the closing quote is
                                // kept as one last field, even if it holds commas.
                                Splits = new string[] { Splits[0], Splits[1], Line.Substring(quotePos + 1, QuotePos2 - quotePos - 1), Line.Substring(commaPos + 1) };
                            }
                            else
                                Splits = new string[] { Splits[0], Splits[1], Line.Substring(quotePos + 1, QuotePos2 - quotePos - 1) };
                        }
                        else
                        {
                            // No comma lies inside the quotes, so the naive split already holds
                            // the whole value; only blanks and quotes around it are stripped.
                            Splits[2] = Splits[2].Trim();
                            Splits[2] = Splits[2].Trim(new char[] { '"' });
                        }
                    }
                }
            }

            // default the missing last field to 0
            if (Splits.Length == 3)
            {
                Array.Resize(ref Splits, 4);
                Splits[3] = "0";
            }

            return Splits;
        }


        /// <summary>
        /// Lines with fewer than three fields, and lines whose first field is "section" in any
        /// case, are skipped. The map is not cleared first, so a second Load merges into the first.
        /// On a read error it returns false and keeps the lines read so far.
        /// </summary>
        public bool Load(string FilePath)
        {
            try
            {
                using (StreamReader sr = new StreamReader(FilePath, System.Text.Encoding.Default))
                {
                    string Line;
                    while ((Line = sr.ReadLine()) != null)
                    {
                        string[] Splits = SplitConfigDrvLine(Line);
                        if (Splits.Length >= 3 && string.Compare(Splits[0], "section", true) != 0)
                        {
                            DrvInstanceNames.Add(Splits[0]);
                            SetValue(Splits[0], Splits[1], Splits[2]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Quotes a value containing a comma so SplitConfigDrvLine reads it back as one field, e.g.
        /// a,b becomes "a,b".
        /// </summary>
        private void FixupValueForSave(ref string Value)
        {
            if (Value.Contains(','))
                Value = "\"" + Value + "\"";
        }


        /// <summary>
        /// The file must already exist, since it is read first. Known keys get their current value
        /// in the third field, other lines pass through, and map entries not found in the file are
        /// appended. Errors are shown in a message box and give false.
        /// </summary>
        public bool Save(string FilePath)
        {

            bool fRet = false;
            System.Collections.Generic.List<string> AllFileLines = new System.Collections.Generic.List<string>();
            HashSet<string> WrittenValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            try
            {

                using (var sr = new StreamReader(FilePath, System.Text.Encoding.Default))
                {
                    string Line;
                    while ((Line = sr.ReadLine()) != null)
                    {
                        var Fields = SplitConfigDrvLine(Line);
                        if (Fields.Length >= 3)
                        {
                            string Value;
                            if (TryGetValue(Fields[0], Fields[1], out Value))
                            {
                                WrittenValues.Add(Fields[0] + "," + Fields[1]);
                                FixupValueForSave(ref Value);
                                Fields[2] = Value;
                                // Rejoining also writes out the "0" that SplitConfigDrvLine adds
                                // to a three-field line.
                                Line = string.Join(",", Fields);
                            }
                        }
                        AllFileLines.Add(Line);
                    }

                    // add any missing new lined 
                    if (WrittenValues.Count < _MapValues.Count)
                    {
                        foreach (var p in _MapValues)
                        {
                            if (!WrittenValues.Contains(p.Key))
                            {
                                var Value = p.Value;
                                FixupValueForSave(ref Value);
                                // The key already holds the comma between instance and name, so
                                // this line has four fields.
                                AllFileLines.Add(p.Key + "," + Value + ",0");
                            }
                        }
                    }

                }

                // output sorted, _except_ HEADER is first line
                if (AllFileLines.Count > 1)
                {
                    // Sorting starts at index 1 so the first line keeps its place; appended lines
                    // land in ordinal order among the rest.
                    AllFileLines.Sort(1, AllFileLines.Count - 1, StringComparer.Ordinal);
                }

                using (var sw = new System.IO.StreamWriter(FilePath, false))
                {
                    foreach (var l in AllFileLines)
                    {
                        sw.WriteLine(l);
                    }
                }
                fRet = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return fRet;
        }


        // MapValues are in the form of "SolutionControl,ModSolutionName"
        public Dictionary<string, string> MapValues
        {
            get { return _MapValues; }
        }


        public bool TryGetValue(string Instance, string Name, out string Value)
        {
            return _MapValues.TryGetValue(Instance + "," + Name, out Value);
        }


        /// <summary>
        /// Adds or overwrites, and always returns true; DrvInstanceNames is not updated here.
        /// </summary>
        public bool SetValue(string Instance, string Name, string Value)
        {
            _MapValues[Instance + "," + Name] = Value;
            return true;
        }




        // static method to remove a DRV instance from device.drv
        public static bool RemoveDriver(string FilePath, string DrvInstanceName)
        {
            // A missing file holds no such driver, so it counts as success.
            if (!File.Exists(FilePath))
                return true;

            try
            {
                List<string> AllLines = File.ReadAllLines(FilePath, System.Text.Encoding.Default).ToList();
                var Prefix = DrvInstanceName + ",";
                // The trailing comma in the prefix keeps a name from matching a longer name that
                // begins with it.
                AllLines.RemoveAll(x => x.StartsWith(Prefix));
                File.WriteAllLines(FilePath, AllLines, System.Text.Encoding.Default);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }

}

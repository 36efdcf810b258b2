/*
 * Checks each resource string against the code that uses it, reading the project files and sources
 * as plain text. Each top-level project's .csproj gives the .resx files it embeds, which are read
 * into a name-to-text table per resource class. The same .csproj gives the folders it compiles by
 * wildcard, each bound to that project's tables. Every C# file in those folders is then searched
 * for String.Format calls and Filter assignments that take a resource text. A format text must use
 * exactly the indices 0 to n-1 for the n values passed, and a filter must pair every label with a
 * non-blank pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace NativeTests
{
    /// <summary>
    /// The generated .resx texts work as the sources use them: a text given to String.Format has exactly the
    /// placeholders its caller fills, and a text set as a dialog's Filter is a valid filter.
    /// </summary>
    public class ResourceTextsTests
    {
        [Fact]
        public void FormatTextsAndFiltersFitTheirCallers()
        {
            // The projects are the directories two levels above the test binaries' folder that
            // hold a .csproj.
            string root = Path.GetFullPath(Path.Combine(NativeEnv.BinDir, "..", ".."));
            // per project: the folders it compiles and the texts of the .resx it embeds, by class name
            var texts = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            foreach (string proj in Directory.GetDirectories(root).SelectMany(d => Directory.GetFiles(d, "*.csproj")))
            {
                string dir = Path.GetDirectoryName(proj), xml = File.ReadAllText(proj);
                // Resource files are grouped by file name without extension, so same-named .resx
                // files of one project pool their entries; only data elements without a type
                // attribute, the plain strings, are kept.
                var resx = Regex.Matches(xml, @"EmbeddedResource Include=""([^""]+\.resx)""").Cast<Match>().Select(m => Path.GetFullPath(Path.Combine(dir, m.Groups[1].Value)))
                    .GroupBy(f => Path.GetFileNameWithoutExtension(f)).ToDictionary(g => g.Key, g => g.SelectMany(f => XDocument.Load(f).Root.Elements("data"))
                        .Where(e => e.Attribute("type") == null).ToDictionary(e => (string)e.Attribute("name"), e => (string)e.Element("value")));
                foreach (Match m in Regex.Matches(xml, @"Compile Include=""([^""*$]+)/\*"))
                    texts[Path.GetFullPath(Path.Combine(dir, m.Groups[1].Value))] = resx;
            }
            // The fallback for a class that a folder's own project doesn't embed: the class names
            // whose entries are identical in every project; a class whose texts differ between
            // projects is left out.
            var all = texts.Values.SelectMany(r => r).GroupBy(r => r.Key).Where(g => g.Select(r => r.Value).Distinct().Count() == 1).ToDictionary(g => g.Key, g => g.First().Value);

            var faults = new List<string>();
            int formats = 0, filters = 0;
            // Group 1 is set only for a Filter assignment, and the conditional then requires the
            // resource access to end the statement with ';'. For Format it must be followed by a
            // comma, with at most one concatenated string literal before it, so a Format call with
            // no further arguments is not matched. Group 2 is the class and group 3 the text name.
            var use = new Regex(@"(?:Format\(|(\.Filter\s*=))\s*(?:global::)?(?:\w+\.)*?(\w+)\.(\w+)\s*(?(1);|(?:\+\s*""[^""]*""\s*)?,)");
            foreach (var project in texts)
                foreach (string f in Directory.GetFiles(project.Key, "*.cs", SearchOption.AllDirectories))
                {
                    string src = File.ReadAllText(f);
                    // Maps a using alias to the last segment of what it names, e.g. "using R =
                    // App.Properties.Resources;" maps R to Resources, so calls made through the
                    // alias find the class.
                    var alias = Regex.Matches(src, @"using\s+(\w+)\s*=\s*[\w.]*?(\w+)\s*;").Cast<Match>().GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => g.First().Groups[2].Value);
                    foreach (Match m in use.Matches(src))
                    {
                        string cls = alias.TryGetValue(m.Groups[2].Value, out var a) ? a : m.Groups[2].Value;
                        // Uses of a class or a text name found in neither table are not checked.
                        if (!(project.Value.TryGetValue(cls, out var keys) || all.TryGetValue(cls, out keys)) || !keys.TryGetValue(m.Groups[3].Value, out string text)) continue;
                        string where = Path.GetFileName(f) + " " + m.Groups[3].Value + ": " + text;
                        if (m.Groups[1].Success)
                        {
                            filters++;
                            string[] parts = text.Split('|');
                            // A filter "Text|*.txt|All|*.*" splits into four parts, an even count,
                            // and parts 1 and 3 are the patterns that must not be blank.
                            if (parts.Length % 2 != 0 || parts.Where((p, i) => i % 2 == 1).Any(p => p.Trim().Length == 0)) faults.Add(where);
                            continue;
                        }
                        formats++;
                        // Counts the values after the format text by scanning on from the comma
                        // the match ended on. A comma at bracket depth 0 starts another value, and
                        // Format's closing parenthesis drops the depth to -1 and ends the loop
                        // with i just past it. For ", a, f(b, c))" the comma after a counts and
                        // those inside f do not, so args is 1 and two values are passed.
                        int args = 0, depth = 0, i = m.Index + m.Length;
                        for (bool str = false; depth >= 0 && i < src.Length; i++)
                        {
                            char c = src[i];
                            // Inside a string literal a backslash skips the escaped character, so
                            // an escaped quote does not end the string and commas in the text are
                            // not counted.
                            if (str) { if (c == '\\') i++; else if (c == '"') str = false; }
                            else if (c == '"') str = true;
                            else if ("([{".IndexOf(c) >= 0) depth++;
                            else if (")]}".IndexOf(c) >= 0) depth--;
                            else if (c == ',' && depth == 0) args++;
                        }
                        // An explicit empty argument array passes no values, so args becomes -1
                        // and the text must have no placeholder.
                        if (Regex.IsMatch(src.Substring(m.Index + m.Length, i - m.Index - m.Length), @"^\s*new object\[0\]\s*\)$")) args = -1;
                        // Escaped braces are removed first so "{{0}}" is not taken for a
                        // placeholder; "{0} of {1:N0}" gives the indices 0 and 1.
                        var used = Regex.Matches(text.Replace("{{", "").Replace("}}", ""), @"\{(\d+)[^}]*\}").Cast<Match>().Select(p => int.Parse(p.Groups[1].Value)).Distinct().ToList();
                        // With args + 1 values the distinct indices must be exactly 0 to args: for
                        // two values "{0} {1}" passes, while "{0} {2}" or "{1}" alone fails.
                        if (used.Count != args + 1 || used.Any(n => n > args)) faults.Add(where + " (" + (args + 1) + " values)");
                    }
                }
            // The lower bounds keep the test from passing when a pattern stops matching and
            // nothing gets checked.
            Assert.True(formats > 300 && filters > 10, formats + " " + filters);
            Assert.Empty(faults);
        }
    }
}

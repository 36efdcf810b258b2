using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Xunit;

namespace NativeTests
{
    /// <summary>
    /// Every DllImport of the suite's sources that names one of the native stand-ins finds its function in the
    /// built library (or through the dllmap that sends it elsewhere), also in parts that don't build yet.
    /// </summary>
    public class SourceDeclarationsTests
    {
        [DllImport("libdl.so.2")] static extern IntPtr dlopen(string file, int mode);
        [DllImport("libdl.so.2")] static extern IntPtr dlsym(IntPtr handle, string name);

        /// <summary>
        /// Maps the Windows library names that the DllImports use to the shared objects in the
        /// binaries' folder, ignoring case; imports of any other library are skipped.
        /// </summary>
        static readonly Dictionary<string, string> Libs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "remotedb.dll", "libremotedb.so" }, { "remotedba.dll", "libremotedba.so" }, { "rdb-casworx.dll", "librdb-casworx.so" },
            { "mailbox.dll", "libmailbox.so" }, { "mailboxx64.dll", "libmailboxx64.so" }, { "ini.dll", "libini.so" },
            { "AutomationPanel.Native.dll", "libAutomationPanel.Native.so" }, { "torsanor.dll", "libtorsanor.so" },
            { "schedulesupp.dll", "libschedulesupp.so" }, { "displays.dll", "libdisplays.so" }, { "tar32.dll", "libtar32.so" },
            { "tar64.dll", "libtar64.so" }, { "DataLoaderLibrary.dll", "libDataLoaderLibrary.so" }, { "ptlibx64.dll", "libptlibx64.so" },
        };

        [Fact]
        public void EveryEntryPointOfTheSourcesResolves()
        {
            string root = Path.GetFullPath(Path.Combine(NativeEnv.BinDir, "..", ".."));
            var files = Directory.GetDirectories(root).Where(d => Directory.GetFiles(d, "*.csproj").Length > 0).SelectMany(d => Directory.GetFiles(d, "*.cs", SearchOption.AllDirectories)).ToList();
            // Holds every const string of the sources by its simple name; a later file overwrites
            // an earlier constant of the same name.
            var consts = new Dictionary<string, string>();
            foreach (string f in files)
                foreach (Match m in Regex.Matches(File.ReadAllText(f), @"const\s+string\s+(\w+)\s*=\s*""([^""]*)"""))
                    consts[m.Groups[1].Value] = m.Groups[2].Value;
            string maps = string.Concat(Directory.GetFiles(Path.Combine(root, "stubs", "native", "ini"), "*.config").Select(File.ReadAllText));
            // A quoted argument is taken as its text. Otherwise the last dotted segment is looked
            // up as a constant, e.g. NativeMethods.IniLib becomes that constant's value, and an
            // unknown name stays as written.
            Func<string, string> value = s => { s = s.Trim(); return s.StartsWith("\"") ? s.Trim('"') : consts.TryGetValue(s.Split('.').Last(), out var v) ? v : s; };

            var missing = new List<string>();
            int count = 0;
            // Group 1 is the library argument and group 2 the rest of the attribute's arguments.
            // Group 3 is the method name, found after any further attributes, the modifiers and
            // the return type.
            var decl = new Regex(@"\[\s*(?:System\.Runtime\.InteropServices\.)?DllImport\s*\(\s*([^,\)]+)([^\]]*)\)\s*\](?:\s*\[[^\]]*\])*\s*(?:(?:public|private|internal|static|extern|unsafe|protected|new)\s+)+[^;(]*?(\w+)\s*\(", RegexOptions.Singleline);
            foreach (string f in files)
                foreach (Match m in decl.Matches(File.ReadAllText(f)))
                {
                    if (!Libs.TryGetValue(value(m.Groups[1].Value), out string lib)) continue;
                    var ep = Regex.Match(m.Groups[2].Value, @"EntryPoint\s*=\s*([^,\)]+)");
                    string name = ep.Success ? value(ep.Groups[1].Value) : m.Groups[3].Value;
                    // Mode 2 is RTLD_NOW, so all of the library's own undefined symbols must
                    // resolve for it to load; a library that fails to load marks every import of
                    // it missing.
                    IntPtr h = dlopen(Path.Combine(NativeEnv.BinDir, lib), 2);
                    count++;
                    // The "A" suffix covers the ANSI name that Windows falls back to for string
                    // functions.
                    if (h == IntPtr.Zero || (dlsym(h, name) == IntPtr.Zero && dlsym(h, name + "A") == IntPtr.Zero && !maps.Contains("name=\"" + name + "\"")))
                        missing.Add(Path.GetFileName(f) + ": " + lib + " " + name);
                }
            // The bound keeps the test from passing when the declaration pattern stops matching.
            Assert.True(count > 400, count.ToString());
            Assert.Empty(missing);
        }
    }
}

// Stand-in for DoModuleMerge.exe, the module merge tool that SolutionBuilder starts and waits for to put a module
// into a solution ("<module folder> <new module ID> <solution>\ TRUE <module name> TRUE [/skipconfigdrv]": the
// Modules tile's Add and Update, a module device's Add, the upgrade) and to take one out ("Remove <module ID>
// <solution>\ TRUE "" TRUE [/skipconfigdrv]"). Add copies the module folder to <solution>\Modules\<class of its
// module.xml>\<module name>, where the solution reads its modules, and gives it the new ID: the prefix of its
// module.xml and the MODULE_ID of the drivers in its config.drv, whose lines also go into the solution's
// config.drv unless /skipconfigdrv. Remove deletes the folder of the module with that prefix and, unless
// /skipconfigdrv, the lines its Add put into the solution's config.drv: its config.drv's lines, the block there
// with its MODULE_ID line, leaving another module's lines of the same drivers. Other files of a module
// are not merged into the solution's folders. Done, it writes DoModuleMergeFail=FALSE into the root INI file;
// else DoModuleMergeFailMsg says why and the exit code is -1 (under Mono it arrives as 255).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace DoModuleMerge
{
    static class Program
    {
        [DllImport("ini.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int INIWrite(string section, string key, string value, string file);

        static int Main(string[] args)
        {
            // "<solution>\ TRUE" arrives as "<solution>TRUE" (see MonoArgs)
            var a = MonoArgs.Fix(args, "TRUE");
            bool skip = a.RemoveAll(x => string.Compare(x, "/skipconfigdrv", true) == 0) > 0;
            try
            {
                if (a.Count < 3)
                    throw new ArgumentException("usage: DoModuleMerge <module folder>|Remove <module ID> <solution> TRUE <module name> TRUE [/skipconfigdrv]");
                string id = a[1], sol = a[2].Trim().TrimEnd('/', '\\'), drv = Path.Combine(sol, "config.drv");
                if (string.Compare(a[0], "Remove", true) == 0)
                {
                    string xml = Directory.GetFiles(Path.Combine(sol, "Modules"), "module.xml", SearchOption.AllDirectories)
                        .FirstOrDefault(f => string.Compare(ModuleFiles.Element(f, "prefix", null), id, true) == 0);
                    if (xml == null)
                        throw new ArgumentException("Module " + id + " is not in " + sol + ".");
                    string mdrv = Path.Combine(Path.GetDirectoryName(xml), "config.drv");
                    var mine = File.Exists(mdrv) ? File.ReadAllLines(mdrv, Encoding.Default) : new string[0];
                    Directory.Delete(Path.GetDirectoryName(xml), true);
                    if (!skip && File.Exists(drv))
                    {
                        // the block of lines that Add put in (the module's config.drv), found by its MODULE_ID line, as far
                        // as its lines' drivers and keys match: another module's lines of the same drivers stay
                        var lines = File.ReadAllLines(drv, Encoding.Default).ToList();
                        Predicate<string> ofId = l => { var f = l.Split(','); return f.Length > 2 && f[1].Trim() == "MODULE_ID" && f[2].Trim() == id; };
                        Func<string, string> key = l => string.Join(",", l.Split(',').Take(2));
                        int j = Array.FindIndex(mine, ofId), k = lines.FindIndex(ofId) - j, n = 0;
                        while (j >= 0 && k >= 0 && n < mine.Length && k + n < lines.Count && key(lines[k + n]) == key(mine[n]))
                            n++;
                        lines.RemoveRange(Math.Max(k, 0), n);
                        File.WriteAllLines(drv, lines, Encoding.Default);
                    }
                }
                else
                {
                    string src = Existing(Path.Combine(sol, a[0])), name = a.Count > 4 ? a[4] : "";
                    string dst = Path.Combine(sol, "Modules", ModuleFiles.Element(Path.Combine(src, "module.xml"), "class", null) ?? "", name);
                    ModuleFiles.Copy(src, dst);
                    ModuleFiles.SetId(dst, id, skip ? null : drv);
                }
            }
            catch (Exception ex)
            {
                INIWrite("", "DoModuleMergeFailMsg", ex.Message, null);
                Console.Error.WriteLine(ex.Message);
                return -1;
            }
            INIWrite("", "DoModuleMergeFail", "FALSE", null);
            return 0;
        }

        /// <summary>A Windows path that Mono took the backslashes out of ("$SYSTEMDIR\Modules\Pump" as "...ModulesPump"), with its separators put back after the folders that exist.</summary>
        static string Existing(string path)
        {
            if (Directory.Exists(path)) return path;
            string p = path.StartsWith("/") ? "/" : ".";
            foreach (string s in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                p = Directory.Exists(Path.Combine(p, s)) ? Path.Combine(p, s) : MonoArgs.Rejoin(p, s);
            return p;
        }
    }
}

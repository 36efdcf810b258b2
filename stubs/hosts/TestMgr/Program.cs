// Stand-in for TestMgr.exe, the runtime's test manager, for the commands SolutionBuilder starts and waits for
// ("/NoRDBErrDlg /Standalone /Solution "<solution>" [/Center x,y] <command>"). /ExportSolution (Export) exports
// nothing: it checks that the folder is a solution (holds zenrelia.ini). The Modules tile's commands act on the
// folder of the module with the prefix given, in the solution's Modules folder: /CopyModule <prefix> <new name>
// <new prefix> (Duplicate; the new prefix is the last argument, the name the words between) copies it beside it
// under the new name and gives the copy the new prefix, as
// DoModuleMerge's Add gives a module its ID (module.xml, its config.drv's MODULE_ID, its drivers' lines added to the
// solution's config.drv); /RenameModule <prefix> <new name> (Rename) renames it, the new name being the rest of the
// line; /ExportModule <prefix> <module folder> <LabCentral> <export folder> <name> "<comment>" (Export) copies it to
// <export folder>\<name> (replacing it), a module folder that the Modules tile's Add takes, with the comment in its
// module.xml, and with LabCentral True reports that the LabCentral server can't be reached (there is none here); its
// folders and name may hold spaces: LabCentral is True or False, the comment the last argument, both folders existing
// ones (a new export folder only when neither it nor the name has a space), and a line that reads in no way or in
// more than one is refused.
// /PropogatePrefix "<module folder>" <old prefix> <new prefix> (the module editor's Change Prefix) writes the new
// prefix into the module's module.xml and makes it the MODULE_ID of its drivers (those with the old prefix in the
// solution's config.drv) as Add does; it renames no channels. A module command that fails writes why to
// <solution>\logs\SolutionErr.log, where SolutionBuilder reads it. Exit code 0, 1 when it is not a solution or the
// command fails, 2 for a command line without /Solution and a command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TestMgr
{
    static class Program
    {
        /// <summary>The commands and the number of their parameters.</summary>
        static readonly Dictionary<string, int> Commands = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
            { { "/ExportSolution", 0 }, { "/CopyModule", 3 }, { "/PropogatePrefix", 3 }, { "/RenameModule", 2 }, { "/ExportModule", 6 } };

        static int Main(string[] args)
        {
            string dir = null, command = null;
            string[] p = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (string.Compare(args[i], "/Solution", true) == 0 && i + 1 < args.Length)
                    dir = args[++i];
                else if (Commands.TryGetValue(args[i], out int n) && i + n < args.Length)
                {
                    command = args[i];
                    p = args.Skip(i + 1).Take(n).ToArray();
                    i += n;
                }
            }
            if (command == null || string.IsNullOrEmpty(dir))
            {
                Console.Error.WriteLine("usage: TestMgr /Solution <solution folder> /ExportSolution|/CopyModule <prefix> <new name> <new prefix>|/RenameModule <prefix> <new name>|/ExportModule <prefix> <module folder> <LabCentral> <export folder> <name> <comment>|/PropogatePrefix <module folder> <old prefix> <new prefix>");
                return 2;
            }
            if (!File.Exists(Path.Combine(dir, "zenrelia.ini")))
            {
                Console.Error.WriteLine(dir + ": zenrelia.ini not found");
                return 1;
            }
            try
            {
                if (string.Compare(command, "/CopyModule", true) == 0)
                {
                    // the new prefix is the last argument, the new name the words between, quoted or not
                    string[] w = args.Skip(Array.IndexOf(args, command) + 2).ToArray();
                    string src = Module(dir, p[0]), dst = Path.Combine(Path.GetDirectoryName(src), string.Join(" ", w, 0, w.Length - 1));
                    ModuleFiles.Copy(src, dst);
                    ModuleFiles.SetId(dst, w.Last(), Path.Combine(dir, "config.drv"));
                }
                else if (string.Compare(command, "/RenameModule", true) == 0)
                {
                    string src = Module(dir, p[0]);
                    // the new name is the rest of the line, quoted or not, spaces and all
                    Directory.Move(src, Path.Combine(Path.GetDirectoryName(src), string.Join(" ", args.Skip(Array.IndexOf(args, command) + 2))));
                }
                else if (string.Compare(command, "/ExportModule", true) == 0)
                {
                    // SolutionBuilder quotes the folders, the name and the comment (last); unquoted, the words are
                    // <module folder> True|False <export folder> <name>, both folders existing ones (a new export folder as
                    // long as neither it nor the name has a space); read in one way only
                    string[] w = args.Skip(Array.IndexOf(args, command) + 2).ToArray();
                    Func<int, int, string> words = (from, to) => string.Join(" ", w, from, to - from);
                    var read = (from k in Enumerable.Range(1, Math.Max(0, w.Length - 4))
                                where bool.TryParse(w[k], out _) && Directory.Exists(words(0, k))
                                from j in Enumerable.Range(k + 2, w.Length - k - 3)
                                where Directory.Exists(words(k + 1, j)) || w.Length == k + 4
                                select new { k, dst = Path.Combine(words(k + 1, j), words(j, w.Length - 1)) }).ToList();
                    if (read.Count != 1)
                        throw new ArgumentException("Cannot read the export command line \"" + string.Join(" ", w) + "\": nothing is exported.");
                    string dst = read[0].dst;
                    if (Directory.Exists(dst))
                        Directory.Delete(dst, true);    // SolutionBuilder asked whether to replace it
                    ModuleFiles.Copy(Module(dir, p[0]), dst);
                    ModuleFiles.Element(Path.Combine(dst, "module.xml"), "comment", w.Last());
                    if (string.Compare(w[read[0].k], "True", true) == 0)
                        throw new InvalidOperationException("The LabCentral server can't be reached: module " + p[0] + " is exported to " + dst + " only.");
                }
                else if (string.Compare(command, "/PropogatePrefix", true) == 0)
                {
                    // the new ID, as Add gives it, and the drivers' MODULE_ID in the solution's config.drv too
                    ModuleFiles.SetId(p[0].Replace('\\', '/'), p[2], null);
                    if (File.Exists(Path.Combine(dir, "config.drv")))
                        ModuleFiles.SetDriversId(Path.Combine(dir, "config.drv"), p[2], p[1]);
                }
            }
            catch (Exception ex)
            {
                Directory.CreateDirectory(Path.Combine(dir, "logs"));
                File.AppendAllText(Path.Combine(dir, "logs", "SolutionErr.log"), ex.Message + Environment.NewLine);
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>The folder of the module with that prefix in the solution dir.</summary>
        static string Module(string dir, string prefix)
        {
            string xml = Directory.GetFiles(Path.Combine(dir, "Modules"), "module.xml", SearchOption.AllDirectories)
                .FirstOrDefault(f => string.Compare(ModuleFiles.Element(f, "prefix", null), prefix, true) == 0);
            if (xml == null)
                throw new ArgumentException("Module " + prefix + " is not in " + dir + ".");
            return Path.GetDirectoryName(xml);
        }
    }
}

// Stand-in for TestMgr.exe, the runtime's test manager, for the commands SolutionBuilder starts and waits for
// ("/NoRDBErrDlg /Standalone /Solution "<solution>" [/Center x,y] <command>"). /ExportSolution (Export) exports
// nothing: it checks that the folder is a solution (holds zenrelia.ini). /CopyModule <prefix> <new name> <new prefix>
// (the Modules tile's Duplicate) copies the folder of the module with that prefix beside it under the new name, with
// the new prefix in its module.xml. /PropogatePrefix "<module folder>" <old prefix> <new prefix> (the module editor's
// Change Prefix) writes the new prefix into the module's module.xml; it renames no channels. A module command that
// fails writes why to <solution>\logs\SolutionErr.log, where SolutionBuilder reads it. Exit code 0, 1 when it is not
// a solution or the command fails, 2 for a command line without /Solution and a command.
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace TestMgr
{
    static class Program
    {
        static int Main(string[] args)
        {
            string dir = null, command = null;
            string[] p = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (string.Compare(args[i], "/Solution", true) == 0 && i + 1 < args.Length)
                    dir = args[++i];
                else if (string.Compare(args[i], "/ExportSolution", true) == 0)
                    command = args[i];
                else if ((string.Compare(args[i], "/CopyModule", true) == 0 || string.Compare(args[i], "/PropogatePrefix", true) == 0) && i + 3 < args.Length)
                {
                    command = args[i];
                    p = args.Skip(i + 1).Take(3).ToArray();
                    i += 3;
                }
            }
            if (command == null || string.IsNullOrEmpty(dir))
            {
                Console.Error.WriteLine("usage: TestMgr /Solution <solution folder> /ExportSolution|/CopyModule <prefix> <new name> <new prefix>|/PropogatePrefix <module folder> <old prefix> <new prefix>");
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
                    string xml = Directory.GetFiles(Path.Combine(dir, "Modules"), "module.xml", SearchOption.AllDirectories)
                        .FirstOrDefault(f => string.Compare(Prefix(f, null), p[0], true) == 0);
                    if (xml == null)
                        throw new ArgumentException("Module " + p[0] + " is not in " + dir + ".");
                    string src = Path.GetDirectoryName(xml), dst = Path.Combine(Path.GetDirectoryName(src), p[1]);
                    if (Directory.Exists(dst))
                        throw new ArgumentException(dst + " already exists.");
                    Directory.CreateDirectory(dst);
                    foreach (string d in Directory.GetDirectories(src, "*", SearchOption.AllDirectories))
                        Directory.CreateDirectory(dst + d.Substring(src.Length));
                    foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
                        File.Copy(f, dst + f.Substring(src.Length));
                    Prefix(Path.Combine(dst, "module.xml"), p[2]);
                }
                else if (string.Compare(command, "/PropogatePrefix", true) == 0)
                    Prefix(Path.Combine(p[0].Replace('\\', '/'), "module.xml"), p[2]);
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

        /// <summary>The prefix in a module.xml; a new prefix given is written into it first.</summary>
        static string Prefix(string file, string value)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            XmlNode module = doc.SelectSingleNode("//module");
            if (value != null)
            {
                (module["prefix"] ?? module.AppendChild(doc.CreateElement("prefix"))).InnerText = value;
                doc.Save(file);
            }
            return module["prefix"]?.InnerText;
        }
    }
}

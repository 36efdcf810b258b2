// Stand-in for calneNix.exe, the runtime that SolutionBuilder's Run starts and does not wait for
// ("/solution <name>": a bare name is a folder of $SYSTEMDIR, read through the INI stand-in). It runs
// nothing: it checks that the solution folder holds zenrelia.ini. Exit code 0, 1 when it doesn't, 2 without
// /solution.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace calneNix
{
    static class Program
    {
        [DllImport("ini.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int INIRead(string section, string entry, string def, StringBuilder ret, int size, string file);

        static int Main(string[] args)
        {
            string name = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (string.Compare(args[i], "/solution", true) == 0)
                    name = args[i + 1];
            if (string.IsNullOrEmpty(name))
            {
                Console.Error.WriteLine("usage: calneNix /solution <name>");
                return 2;
            }
            string dir = name;
            if (name.IndexOf(Path.DirectorySeparatorChar) < 0)
            {
                var sb = new StringBuilder(4096);
                INIRead("", null, "$SYSTEMDIR", sb, sb.Capacity, "");
                dir = Path.Combine(sb.ToString(), name);
            }
            if (!File.Exists(Path.Combine(dir, "zenrelia.ini")))
            {
                Console.Error.WriteLine(dir + ": zenrelia.ini not found");
                return 1;
            }
            return 0;
        }
    }
}

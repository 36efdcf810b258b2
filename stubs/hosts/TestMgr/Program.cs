// Stand-in for TestMgr.exe, the runtime's test manager, for the command SolutionBuilder's Export starts and
// waits for ("/NoRDBErrDlg /Standalone /Solution "<solution>" [/Center x,y] /ExportSolution"). It exports
// nothing: it checks that the folder is a solution (holds zenrelia.ini). Exit code 0, 1 when it is not one,
// 2 for a command line without /Solution and /ExportSolution.
using System;
using System.IO;

namespace TestMgr
{
    static class Program
    {
        static int Main(string[] args)
        {
            string dir = null;
            bool export = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (string.Compare(args[i], "/Solution", true) == 0 && i + 1 < args.Length)
                    dir = args[++i];
                else if (string.Compare(args[i], "/ExportSolution", true) == 0)
                    export = true;
            }
            if (!export || string.IsNullOrEmpty(dir))
            {
                Console.Error.WriteLine("usage: TestMgr /Solution <solution folder> /ExportSolution");
                return 2;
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

// Stand-in for TestBuilder.exe, the runtime's solution builder that SolutionBuilder starts
// ("-local <solution>\ -nolink -rebuild"). It builds nothing: it checks that the folder is a
// solution (holds zenrelia.ini) and writes the build error log logs\SolutionErr.log that
// SolutionBuilder reads (empty when the check passed). Exit code 0, or 1 with one error line.
using System;
using System.IO;

namespace TestBuilder
{
    static class Program
    {
        static int Main(string[] args)
        {
            var list = MonoArgs.Fix(args, "-local", "-nolink", "-rebuild");
            string dir = null;
            for (int i = 0; i + 1 < list.Count; i++)
                if (string.Compare(list[i], "-local", true) == 0)
                    dir = list[i + 1];
            if (string.IsNullOrEmpty(dir))
            {
                Console.Error.WriteLine("usage: TestBuilder -local <solution folder> [-nolink] [-rebuild]");
                return 2;
            }
            if (!Directory.Exists(dir))
            {
                Console.Error.WriteLine(dir + ": no such folder");
                return 1;
            }
            string msg = File.Exists(Path.Combine(dir, "zenrelia.ini")) ? "" : dir + ": zenrelia.ini not found" + Environment.NewLine;
            Directory.CreateDirectory(Path.Combine(dir, "logs"));
            File.WriteAllText(Path.Combine(dir, "logs", "SolutionErr.log"), msg);
            Console.Write(msg);
            return msg.Length == 0 ? 0 : 1;
        }
    }
}

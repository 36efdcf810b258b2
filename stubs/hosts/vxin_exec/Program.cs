// Stand-in for vxin_exec.exe, the procedure parser/compiler of the runtime that SolutionBuilder
// starts ("-local <solution>\ -parse <file> [-object <fib>] [-objectupdate] [-error <log>]
// [-scanratehz <n>]"). It compiles nothing: it checks that the file to parse exists, writes the
// error log (empty when it does, one line when not) and touches the object file. Exit code 0, or
// 1 when the file to parse is missing.
using System;
using System.Collections.Generic;
using System.IO;

namespace vxin_exec
{
    static class Program
    {
        static int Main(string[] args)
        {
            var list = MonoArgs.Fix(args, "-local", "-parse", "-object", "-objectupdate", "-error", "-scanratehz");
            var opt = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].StartsWith("-")) continue;
                opt[list[i]] = i + 1 < list.Count && !list[i + 1].StartsWith("-") ? list[++i] : "";
            }
            string parse, error, obj;
            opt.TryGetValue("-parse", out parse);
            opt.TryGetValue("-error", out error);
            opt.TryGetValue("-object", out obj);
            string msg = "";
            if (!string.IsNullOrEmpty(parse) && !File.Exists(parse))
                msg = parse + ": file not found" + Environment.NewLine;
            if (!string.IsNullOrEmpty(error))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(error)));
                File.WriteAllText(error, msg);
            }
            if (!string.IsNullOrEmpty(obj) && Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(obj))))
                File.WriteAllText(obj, "");
            Console.Write(msg);
            return msg.Length == 0 ? 0 : 1;
        }
    }
}

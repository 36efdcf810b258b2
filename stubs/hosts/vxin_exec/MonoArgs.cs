// Part of the stand-ins for the runtime's build programs (vxin_exec.exe, TestBuilder.exe) and Notepad.
// SolutionBuilder writes their command lines with Windows paths ("-local <solution>\ -nolink",
// "<solution>\io.fib"). Started under Mono, the line is split the POSIX-shell way, where a
// backslash escapes the next character: "<dir>\ -nolink" arrives as "<dir>-nolink" and
// "<dir>\io.fib" as "<dir>io.fib" ("<dir>\logs\a.log" as "<dir>logsa.log"). This takes the known options
// back off the end of a path and puts the separators back below the -local folder, after the subfolders that exist.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

static class MonoArgs
{
    public static List<string> Fix(string[] args, params string[] options)
    {
        var list = new List<string>();
        foreach (string a in args)
        {
            string arg = Path.DirectorySeparatorChar == '/' ? a.Replace('\\', '/') : a;
            string glued = null;
            foreach (string o in options)
                if (arg.Length > o.Length && !arg.StartsWith("-") && arg.EndsWith(o, StringComparison.OrdinalIgnoreCase))
                    glued = o;
            if (glued != null)
            {
                list.Add(arg.Substring(0, arg.Length - glued.Length));
                list.Add(glued);
            }
            else
                list.Add(arg);
        }
        int i = list.FindIndex(x => string.Compare(x, "-local", true) == 0);
        if (i >= 0 && i + 1 < list.Count)
        {
            string dir = list[i + 1].TrimEnd('/', '\\');
            list[i + 1] = dir;
            for (int k = 0; k < list.Count; k++)
                if (k != i + 1 && list[k].Length > dir.Length && list[k].StartsWith(dir) && !File.Exists(list[k]))
                    list[k] = Rejoin(dir, list[k].Substring(dir.Length).TrimStart('/', '\\'));
        }
        return list;
    }

    /// <summary>Puts the separators back into a path below dir: the longest subfolder whose name starts what is left, again and again.</summary>
    public static string Rejoin(string dir, string rest)
    {
        string sub;
        while (Directory.Exists(dir) && (sub = Directory.GetDirectories(dir).Select(Path.GetFileName).Where(d => rest.Length > d.Length && rest.StartsWith(d, StringComparison.Ordinal)).OrderByDescending(d => d.Length).FirstOrDefault()) != null)
        {
            dir = Path.Combine(dir, sub);
            rest = rest.Substring(sub.Length).TrimStart('/', '\\');
        }
        return Path.Combine(dir, rest);
    }
}

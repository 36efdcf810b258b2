/*
 * Test helpers shared by every test class: the path to the built programs, fresh temporary
 * folders, reflection access to private members, automatic answers to message boxes, and running a
 * built program under Mono. Get, Set and Call take either an instance or a Type; a Type means
 * static members with a null target. Each searches the given type and then every base type in
 * turn, using DeclaredOnly so each level is looked at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Small.Tests
{
    internal static class H
    {
        /// <summary>
        /// Two levels up from the test binaries' folder: with a BaseDirectory of /repo/tests/bin/
        /// this gives /repo/out.
        /// </summary>
        public static readonly string Out = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../out"));

        public static string TempDir()
        {
            // The GUID's N format gives 32 hex digits without hyphens, so each call gets a new
            // folder; nothing here deletes it.
            string d = Path.Combine(Path.GetTempPath(), "smalltests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public static object Get(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            object target = o is Type ? null : o;
            for (; t != null; t = t.BaseType) {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                // At each level a field is tried before a property, so a field wins over a
                // same-named property declared on the same type.
                if (f != null) return f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(target);
            }
            throw new MissingMemberException(name);
        }

        public static void Set(object o, string name, object value)
        {
            Type t = o as Type ?? o.GetType();
            object target = o is Type ? null : o;
            for (; t != null; t = t.BaseType) {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                // Only fields are searched here; a name that exists only as a property ends in
                // MissingMemberException.
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingMemberException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            object target = o is Type ? null : o;
            for (; t != null; t = t.BaseType) {
                // Overloads are told apart by argument count alone; the first match in reflection
                // order is invoked.
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                        return m.Invoke(target, args);
            }
            throw new MissingMethodException(name);
        }

        /// <summary>
        /// Answers the message boxes that open on this thread from now on with the given result.
        /// </summary>
        public static System.Windows.Forms.Timer AnswerMessageBoxes(System.Windows.Forms.DialogResult answer)
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
            // Ticks come through this thread's message loop, which a modal box pumps; every 200 ms
            // the first open form whose type name holds MessageBox gets the answer, and setting
            // DialogResult on a modal form closes it.
            t.Tick += (s, e) => {
                foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
                    if (f.GetType().FullName.Contains("MessageBox")) { f.DialogResult = answer; return; }
            };
            t.Start();
            return t;
        }

        /// <summary>Runs a program of out/ under mono and returns its exit code.</summary>
        public static int Run(string exe, string args, int timeoutMs = 60000)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Out, exe) + "\" " + args);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = Out;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi)) {
                if (!p.WaitForExit(timeoutMs)) { p.Kill(); throw new TimeoutException(exe); }
                return p.ExitCode;
            }
        }
    }
}

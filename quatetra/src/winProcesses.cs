/*
 * Static helpers that find processes by name with Process.GetProcesses, on the local machine or a
 * named one, and then list, test, close, kill, reprioritize or count handles on them. Names are
 * compared case-insensitively by lowercasing both sides. Most lookups act on every matching
 * process, but handleCount and setPriority stop at the first match. startProcess launches through
 * the shell and can wait for exit, while RedirectProcess launches without the shell and captures
 * the child's standard output and error. The only state touched across calls is the process-wide
 * current directory, which startProcess changes and later restores.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace quatetra {
    /// <summary>
    /// Holds only static members, so it keeps no state between calls.
    /// </summary>
    public class winProcesses {

        // return the list of processes running
        public static string[] ListProcesses() {
            // ProcessName is the executable name without its extension, and each running instance
            // adds its own entry, so duplicate names are expected.
            Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
            string[] procNames = new string[ProcList.Length];
            for (int idx = 0; idx < ProcList.Length; idx++) {
                procNames[idx] = ProcList[idx].ProcessName;
            }
            return (procNames);
        }

        // return the list of processes on a given machine
        public static string[] ListProcesses( string MachineName ) {
            // Same as the local listing, but asks the machine named by the caller.
            Process[] ProcList = Process.GetProcesses(MachineName);
            string[] procNames = new string[ProcList.Length];
            for (int idx = 0; idx < ProcList.Length; idx++) {
                procNames[idx] = ProcList[idx].ProcessName;
            }
            return(procNames);
        }

        // determine whether a process is running or not
        public static bool processRunning(string processName) {
            Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
            bool pRun = false;
            int idx = -99;
            idx = 0;
            // GetUpperBound(0) is Length - 1, so the loop visits every entry; an empty list gives
            // -1, the loop never runs, and the result stays false.
            while (idx <= ProcList.GetUpperBound(0)) {
                // Lowercasing both sides makes "Notepad" match "notepad"; the loop does not break,
                // so the whole list is scanned even after a hit.
                if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                    pRun = true;
                }
                idx += 1;
            }
            return(pRun);
        }

        // overload process running function
        public static bool processRunning(string machineName, string processName) {
                Process[] ProcList = Process.GetProcesses(machineName);
                bool pRun = false;
                int idx = -99;
                idx = 0;
                while (idx <= ProcList.GetUpperBound(0)) {
                    if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                        pRun = true;
                    }
                    idx += 1;
                }
                return(pRun);
        }

        // determine whether a process is responding or not
        public static bool processResponding(string processName) {
            Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
            bool pRun = false;
            int idx = -99;
            idx = 0;
            while (idx <= ProcList.GetUpperBound(0)) {
                // Both conditions must hold on the same entry: with two instances where one is
                // hung and one responds, the result is true.
                if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower() && ProcList[idx].Responding == true) {
                    pRun = true;
                }
                idx += 1;
            }
            return(pRun);
        }

        // close the main window of a process
        public static void CloseMainWindow(string processName) {
            // The empty catch below swallows any failure, and the first exception ends the loop,
            // so matches later in the list are left untouched.
            try {
                Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
                int idx = -99;
                idx = 0;

                while (idx <= ProcList.GetUpperBound(0)) {
                    if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                        // This requests a close of the main window and ignores the returned bool,
                        // so a process with no window or one that refuses keeps running.
                        ProcList[idx].CloseMainWindow();
                    }
                    idx += 1;
                }
            } catch {}
        }

        // stop a process
        public static void stopProcess(string processName) {
            try {
                Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
                int idx = -99;
                idx = 0;

                while (idx <= ProcList.GetUpperBound(0)) {
                    if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                        // Kill ends the process forcibly; a failure here jumps to the empty catch
                        // and skips the remaining entries.
                        ProcList[idx].Kill();
                    }
                    idx += 1;
                }
            } catch {}
        }

        // stop an array of processes
        public static void stopProcess(string[] processNames) {
            try {
                Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
                int jdx = -99;
                jdx = 0;

                // The outer loop walks the processes and the inner loop compares each one with
                // every requested name.
                while (jdx <= ProcList.GetUpperBound(0)) {
                    foreach (string processName in processNames) {
                        if (ProcList[jdx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                            ProcList[jdx].Kill();
                        }
                    }
                    jdx += 1;
                }
            } catch {}
        }

        // start a process
        public static void startProcess(string processName, string cmdLineArgs, bool hidden, int exitTimeout) {
            // An empty string means the current directory was not changed, so there is nothing to
            // restore at the end.
            string currentWorkingDir = "";

            // Index 1 of ":" detects a drive path such as C:\tools\app.exe, and a leading double
            // backslash detects a UNC path; relative names and bare names skip the directory
            // switch.
            if (processName.IndexOf(":") == 1 || processName.StartsWith(@"\\")) {
                currentWorkingDir = System.Environment.CurrentDirectory;
                processName = Path.GetFullPath(processName);
                // The process-wide current directory is set to the program's own folder before
                // Start and restored after the wait.
                System.Environment.CurrentDirectory = Path.GetDirectoryName(processName);
            }

            Process p = new Process();
            if (hidden == true) {
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            p.StartInfo.FileName = processName;
            // Shell execute lets FileName be resolved and opened by the shell, and it is needed
            // for WindowStyle to take effect.
            p.StartInfo.UseShellExecute = true;
            if (cmdLineArgs != "") {
                p.StartInfo.Arguments = cmdLineArgs;
            }
            bool started = p.Start();

            // -99 is the value for waiting without limit; any other value is passed to WaitForExit
            // as milliseconds, so 5000 waits up to five seconds.
            if (started && exitTimeout == -99) {
                p.WaitForExit();
            } else if (started) {
                p.WaitForExit(exitTimeout);
            }
            // Close frees this Process object's resources without stopping the child.
            p.Close();

            if (currentWorkingDir != "") {
                System.Environment.CurrentDirectory = currentWorkingDir;
            }
        }

        // get the number of process handles
        public static int handleCount(string processName) {
            Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
            int idx = -99;
            idx = 0;
            while (idx <= ProcList.GetUpperBound(0)) {
                if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                    // Only the first matching instance is reported.
                    return(ProcList[idx].HandleCount);
                }
                idx += 1;
            }
            // -99 tells the caller that no process had that name.
            return(-99);
        }

        // set the priority level of the process
        public static bool setPriority(string processName, string Level) {
            Process[] ProcList = Process.GetProcesses(System.Environment.MachineName);
            int idx = -99;
            idx = 0;
            while (idx <= ProcList.GetUpperBound(0)) {
                if (ProcList[idx].ProcessName.ToString().ToLower() == processName.ToLower()) {
                    // Level must match one of these strings exactly, including case; "normal"
                    // falls to default and returns false without changing anything.
                    switch (Level) {
                        case "Idle":
                            ProcList[idx].PriorityClass = ProcessPriorityClass.Idle;
                            break;
                        case "BelowNormal":
                            ProcList[idx].PriorityClass = ProcessPriorityClass.BelowNormal;
                            break;
                        case "Normal":
                            ProcList[idx].PriorityClass = ProcessPriorityClass.Normal;
                            break;
                        case "AboveNormal":
                            ProcList[idx].PriorityClass = ProcessPriorityClass.AboveNormal;
                            break;
                        case "High":
                            ProcList[idx].PriorityClass = ProcessPriorityClass.High;
                            break;
                        case "RealTime":
                            ProcList[idx].PriorityClass = ProcessPriorityClass.RealTime;
                            break;
                        default:
                            return(false);
                    }
                    // Only the first matching process gets the new priority.
                    return(true);
                }
                idx += 1;
            }
            return(false);
        }

        // execute the process and redirect the input, output and error streams
        // containing the inputs to the process and containing the output and error streams
        // this method waits for the program to exit before continuing
        public static void RedirectProcess(string process, bool hidden, string input, ref string output, ref string error) {
            Process p      = new Process();
            ProcessStartInfo info   = new ProcessStartInfo(process);
            StreamWriter stdin;
            StreamReader stdout, stderr;

            // Redirecting the standard streams requires UseShellExecute to be false.
            info.UseShellExecute        = false;
            info.RedirectStandardInput  = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError  = true;
            // CreateNoWindow follows hidden, so a hidden run opens no console window.
            info.CreateNoWindow         = hidden;

            p.StartInfo     = info;
            p.Start();

            stdin   = p.StandardInput;
            stdout  = p.StandardOutput;
            stderr  = p.StandardError;
            // AutoFlush sends the written line to the child at once.
            stdin.AutoFlush = true;

            // Standard input is closed after the single line is written so a child reading to end
            // of input can finish; output and error are then read together.
            if (input != "") {
                stdin.WriteLine(input);
                stdin.Close();

                // Error is read asynchronously while output is read on this thread, so a child
                // that fills the error pipe does not block waiting for it to drain.
                var errTask = stderr.ReadToEndAsync();
                output  = stdout.ReadToEnd();
                // Output is overwritten, but error is appended to whatever the caller passed in.
                error   = error + errTask.Result;
            } else {
                // The child is never waited on in this branch, and both outputs receive the fixed
                // marker text instead.
                stdin.Close();
                output  = "ERROR, Input is NULL";
                error   = error + "ERROR, Input is NULL";
            }
        }
    }
}

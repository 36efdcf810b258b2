/*
 * Runs a background loop that watches for a running process named data_engine and keeps a library
 * connection open while it runs, while the main thread goes to the SdTools wrapper. The loop gets
 * that process's executable path from GetiTestPath, briefly moves the working directory to its
 * folder to connect, then restores it. While connected it checks once a second, and the connection
 * state is exposed through bRDBConnected. When the process disappears it disconnects and goes back
 * to searching.
 */
using System;
using System.Diagnostics;
using System.IO;


namespace calnenix.belnerel.com
{
    public class Program
    {
        /// <summary>
        /// True only while the inner polling loop of calneNixThread runs after a successful
        /// connect.
        /// </summary>
        public static bool bRDBConnected = false;

        static void Main(string[] args)
        {
            // The task is not awaited; it runs alongside the wrapper for the life of the process.
            var restartTask = System.Threading.Tasks.Task.Run(() => calneNixThread());
            BarRaider.SdTools.SDWrapper.Run(args);
        }

        /// <summary>
        /// Returns the executable path of the first data_engine process whose main module can be
        /// read, or "" when none is running or readable; bLog adds a log entry on success.
        /// </summary>
        static string GetiTestPath(bool bLog)
        {
            // The name of the process you want to find
            string calneNixFileName = "";
            string processName = "data_engine";
            // Get all processes with the specified name
            Process[] processes = Process.GetProcessesByName(processName);

            if (processes.Length == 0)
            {
                Console.WriteLine("No running processes found with the name: " + processName);
                return "";
            }
            else
            {
                // Loop through each process and retrieve its executable path
                foreach (Process process in processes)
                {
                    // Reading MainModule can throw, for example on access denial; the catch moves
                    // on to the next match.
                    try
                    {
                        // Get the main module of the process which contains the executable path
                        calneNixFileName = process.MainModule.FileName;
                        // Log the process ID and executable path
                        if (bLog) BarRaider.SdTools.Logger.Instance.LogMessage(BarRaider.SdTools.TracingLevel.INFO, $"Process ID: {process.Id}, Executable Path: {calneNixFileName}");
                        return calneNixFileName;
                    }
                    catch (Exception ex)
                    {
                        // Handle any exceptions that occur while retrieving the executable path
                        Console.WriteLine($"Could not retrieve the executable path for process ID {process.Id}. Error: {ex.Message}");
                    }
                }
            }
            // Reached only when every match failed, so it returns the empty string.
            return calneNixFileName;
        }

        public static void calneNixThread()
        {
            string curDir = Environment.CurrentDirectory;
            string calneNixPath = "";
            short iRet = -1;
            while (true)
            {
                calneNixPath = GetiTestPath(true);
                if (calneNixPath.Length > 0)
                {
                    // RDBConnect gets ".", so the working directory must be the process's folder
                    // during the call.
                    Environment.CurrentDirectory = Path.GetDirectoryName(calneNixPath);
                    iRet = calneNixLibraryWrapper.RDBConnect(".");
                    calneNixLibraryWrapper.SendMail("calneNixPlugIn", "calneNixPlugIn", "Nothing");
                    System.Environment.CurrentDirectory = curDir;
                    // A return of 0 means connected; the process check runs every second, and
                    // setting iRet to -1 ends this loop.
                    while (iRet == 0)
                    {
                        bRDBConnected = true;
                        System.Threading.Tasks.Task.Delay(1000).Wait();
                        calneNixPath = GetiTestPath(false);
                        if (calneNixPath.Length == 0)
                        {
                            calneNixLibraryWrapper.RDBDisconnect();
                            iRet = -1;
                            bRDBConnected = false;
                        }
                    }
                }
                // Waits a second before searching again, connected or not.
                System.Threading.Tasks.Task.Delay(1000).Wait();
            }

        }

    }
}

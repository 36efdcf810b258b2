/*
 * Runs the modeless mapping window as a single instance. A named mutex shows whether another copy
 * already holds it. If one does, that process's window is restored and brought forward, and the
 * exit code is set to 2. Otherwise it connects to RDB, picking the host by whether an rdbserv
 * process is running, and shows the form until it closes. A finally block then disconnects and
 * releases the mutex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Console;
using Model;
using Model.Properties;

namespace ModelMappingDialog
{
    /// <summary>
    /// This class extends the ApplicationContext class so that the application main-thread runs
    /// using the resources of this class.
    /// </summary>
    class ModelMappingAppContext : ApplicationContext
    {
        /// <summary>
        /// Modeless mode mutex info
        /// </summary>
        static Mutex m_modelessMutex;

        const string k_modelessName = @"ModelessMapping";
        bool m_debug;

        bool m_applyButton;

        /// <summary>
        /// Constructor of the ModelMappingAppContext class.
        /// </summary>
        /// <param name="args">command line arguments</param>
        public ModelMappingAppContext(string[] args)
        {
            // Switches match case-insensitively, and unknown arguments are ignored.
            foreach (string item in args)
            {
                if (item.Equals(@"/DEBUG", StringComparison.CurrentCultureIgnoreCase))
                {
                    m_debug = true;
                }
                else if (item.Equals(@"/APPLY", StringComparison.CurrentCultureIgnoreCase))
                {
                    m_applyButton = true;
                }
            }
        }

        /// <summary>
        /// Execute model mapping forms.
        /// </summary>
        public bool Execute()
        {
            bool firstApp;
            // firstApp is true only when this call created the named mutex and so owns it. A
            // second instance gets false and no ownership.
            m_modelessMutex = new Mutex(true, k_modelessName, out firstApp);

            if (!firstApp)
            {
                // Only the first other same-named process is woken. If none is found, no window is
                // activated.
                Process ap = GetAnotherProcess().FirstOrDefault();
                if (ap != null)
                {
                    WakeupWindow(ap.MainWindowHandle);
                }

                // Exit app
                Environment.ExitCode = 2;
                // The mutex is closed without ReleaseMutex because this instance never owned it.
                m_modelessMutex.Close();
                return false;
            }

            Process[] servers = Process.GetProcessesByName(@"rdbserv");
            string host = @"local";
            // The host is "." when an rdbserv process exists and "local" otherwise.
            if (servers.Length != 0)
            {
                host = @".";
            }
            Console.Shared.RDB.RDBConnectEx(host);

            try
            {
                // DispApplyButton is set when /APPLY is absent. So /DEBUG alone yields
                // DispApplyButton | EnableDebug, while /APPLY alone yields no flags.
                MappingForm modelessForm = new MappingForm(MappingForm.DialogModeEnum.Modeless, ((m_applyButton ? 0 : MappingForm.FuncFilterEnum.DispApplyButton) | (m_debug ? MappingForm.FuncFilterEnum.EnableDebug : 0)));
                modelessForm.RequiredUpdateCoreListEvent += Form_RequiredUpdateCoreListEvent;
                modelessForm.TopMost = true;

                modelessForm.ShowDialog(string.Empty, string.Empty, true);
                modelessForm.Dispose();
            }
            finally
            {
                // Disconnect and mutex release run even if the form throws. ReleaseMutex happens
                // on the same thread that acquired the mutex.
                Console.Shared.RDB.RDBDisconnect();

                // Close mutex
                m_modelessMutex.ReleaseMutex();
                m_modelessMutex.Close();
            }
            return false;
        }

        private static void Form_RequiredUpdateCoreListEvent(object sender, RequiredUpdateCoreListEventArgs e)
        {
            // Each request reloads all cores from the local config file and returns them through
            // the event args.
            CoreList coreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
            e.CoreList = coreList;
        }

        private static List<Process> GetAnotherProcess()
        {
            Process cp = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(cp.ProcessName);
            List<Process> result = new List<Process>();
            foreach (Process p in processes)
            {
                // Filtering by id leaves only other processes that share this executable's process
                // name.
                if (p.Id != cp.Id)
                {
                    result.Add(p);
                }
            }
            return result;
        }

        private static void WakeupWindow(IntPtr hWnd)
        {
            // A minimized window is restored before it is brought to the foreground.
            if (NativeMethods.IsIconic(hWnd))
            {
                NativeMethods.ShowWindowAsync(hWnd, NativeMethods.SW_RESTORE);
            }
            NativeMethods.SetForegroundWindow(hWnd);
        }
    }

    internal static class NativeMethods
    {
        public const int SW_RESTORE = 9;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern bool IsIconic(IntPtr hWnd);
    }
}

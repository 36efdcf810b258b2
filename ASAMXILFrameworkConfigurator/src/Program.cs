/*
 * Starts the Windows Forms application on an STA thread with visual styles and runs
 * FrameworkConfigurator as the main form.
 */
using System;
using System.Windows.Forms;

namespace ASAMXILFrameworkConfigurator
{
    internal static class Program
    {
        // Main entry point of the application.
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrameworkConfigurator());
        }
    }
}

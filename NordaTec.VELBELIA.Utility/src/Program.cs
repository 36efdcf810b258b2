/*
 * Starts the application: turns on visual styles and GDI text rendering, then runs a parameterless
 * TargetManager as the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace NordaTec.VELBELIA.Utility
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TargetManager());
        }
    }
}

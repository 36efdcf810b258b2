/*
 * Starts the management tool on an STA thread, enabling visual styles and GDI text rendering
 * before MainForm is created and run.
 */
using System;
using System.Windows.Forms;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new MainForm());
        }
    }
}

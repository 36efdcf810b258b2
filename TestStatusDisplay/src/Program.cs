/*
 * Starts the application. It sets up crash dumps, skins and the GUI language, then exits early if
 * the solution builder lock reports open. It also exits when its own mailslot can't be opened,
 * after sending "Activate" to that mailslot. Otherwise it loads test info and the solution from
 * the support directory, connects to RDB, tells the loader it is running, and runs the main form
 * until it closes. GetVCLScriptByName maps a procedure name to its script in the solution.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Console.Shared;
using SolutionData;

namespace TestStatusDisplay
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Unhandled UI-thread exceptions propagate instead of being routed to the Windows
            // Forms exception dialog.
            Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.ThrowException);
            ConsoleNativeUtil.MiniDumper2_Init("TestStatusDisplay", false, ConsoleNativeUtil.MINIDUMP_TYPE.MiniDumpNormal);
            ConsoleAppHelper.EnableSkins();
            ConsoleAppHelper.SetBrowserControlEmulationVersion(10000);
            ConsoleAppHelper.SetGUILanguage();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);

            AppInfo.Name = "VCL Scope";     // Shown in title bar and taskbar

            if (Console.Shared.SolutionBuilderLock.IsOpen(null, true))
                return;

            // A failed open means the slot name is already taken, so the message goes to the
            // holder of that slot before exiting.
            if (!Program.MyMailslot.Open())
            {
                Mailbox.Send("\\\\.\\mailslot\\TestStatusDisplay", "\\\\.\\mailslot\\TestStatusDisplay", "Activate");
                return;
            }

            SupportDir = Console.Shared.INI.Read("dummy", "$SUPPORTDIR", "");
            Console.Shared.TestInfo.Read(SupportDir);
			Solution.Open(SupportDir, "", false);
			VCLScriptCollection scripts = SolutionData.Solution.VCLScripts;

            // Only a return of 0 leads to the main form; any other result shows the stopped-system
            // message instead.
            if (Console.Shared.RDB.RDBConnect(".") == 0)
            {
                Program.MyMailslot.Send("\\\\.\\mailslot\\loader", String.Format("RUNNING@{0}", Program.MyMailslot.Name));
                Application.Run(new frmMain());
                Console.Shared.RDB.RDBDisconnect();
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Properties.Resources.MsgSysStopped, MessageCaption);
            }

            Program.MyMailslot.Close();
        }

		static internal string SupportDir = "";
        static internal Console.Shared.MailslotHelper MyMailslot = new Console.Shared.MailslotHelper("\\\\.\\mailslot\\TestStatusDisplay", 0);
        static internal string MessageCaption = "VCL Scope";
		static internal VCLScriptCollection Procedures = null;

		/// <summary>
		/// For "Pump", it looks for Pump.tsc under the test directory and uses only the first
		/// match. A hit at &lt;Solution.Dir&gt;\Test\sub\Pump.tsc is cut to sub\Pump.tsc and then
		/// to sub\Pump, the key for the lookup. An empty name or no match gives null, and a path
		/// outside the test directory is used whole.
		/// </summary>
		public static Script GetVCLScriptByName(string sProcName)
		{
			if (string.IsNullOrEmpty(sProcName))
				return null;

			var file_name = string.Format("{0}.tsc", sProcName);
			var files = Solution.GetProcedureFiles(@"$supportdir\test", file_name, true, true, false, null);
			var path = files.Length > 0 ? files[0] : "";
			if (string.IsNullOrEmpty(path))
				return null;
			var test_dir = System.IO.Path.Combine(Solution.Dir, "Test") + System.IO.Path.DirectorySeparatorChar;   // the separator the found path carries
			if (path.StartsWith(test_dir, StringComparison.OrdinalIgnoreCase))
				path = path.Remove(0, test_dir.Length);
			var sub_dir = System.IO.Path.GetDirectoryName(path);
			var name = System.IO.Path.GetFileNameWithoutExtension(path);
			var rel_path = System.IO.Path.Combine(sub_dir, name);
			return (Script)SolutionData.Solution.VCLScripts.FindItem(rel_path, FindItemReason.Inquire);

		}

	}
}

using System;
using System.Threading;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.LookAndFeel;
using DevExpress.Skins;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Console.Tests")]

namespace Console
{
    static class Program
    {
        public static frmMain mainWnd;

        /// <summary>
        /// AutomationPanel.exe [/skipselectsupport]: the Console with the layouts of $SUPPORTDIR.
        /// </summary>
        [STAThread]
        static int Main(string[] Args)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            ConsoleAppHelper.EnableSkins();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // as DspDrv_AP: the database may still be starting, about 3 s of retries
            int attempts = 30;
            while (RDB.RDBConnect(".") != 0 && attempts-- > 0)
                Thread.Sleep(100);

            // the suite's own skin
            SkinManager.Default.RegisterSkin(new DevExpress.UserSkins.SkinProject1().SkinInfo1[0]);
            UserLookAndFeel.Default.SetSkinStyle(Defaults.SkinAP);

            mainWnd = new frmMain(Args);
            Application.Run(mainWnd);
            return 0;
        }
    }
}

using System;
using System.Windows.Forms;

namespace PIDTune
{
    static class Program
    {
        /// <summary>
        /// One PID Tune runs at a time: Form1.Init takes the Lock_BRARANIX_PIDTune mutex and the
        /// PIDTune mailslot, and when another instance holds them asks it to show itself
        /// ($SHOWTOOL;PIDTune) and this one ends.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form = new Form1();
            if (form.Init())
                Application.Run(form);
        }
    }
}

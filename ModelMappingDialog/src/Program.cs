using System;
using System.Windows.Forms;

namespace ModelMappingDialog
{
    static class Program
    {
        /// <summary>
        /// Starts the modeless mapping dialog: /APPLY shows the Apply button, /DEBUG enables the debug functions.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ModelMappingAppContext context = new ModelMappingAppContext(args);
            if (context.Execute())
            {
                Application.Run(context);
            }
        }
    }
}

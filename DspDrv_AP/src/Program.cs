/*
 * Starts the standalone layout process. It needs at least one argument, sets up crash dumps, skins
 * and visual styles, and waits briefly for the RDB connection. It then builds a MyApp host and a
 * MyLayout, applies an optional panel background from AutomationPanel.xml, and runs the layout
 * form only if Init succeeds. MyApp is the host object the layout calls back into. Most of its
 * members are empty or fixed answers; real work happens only for message boxes, panel backgrounds
 * and a reused property manager window.
 */
#region Using directives

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

using Console;
using Console.Shared;

using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using System.Xml;
using DevExpress.LookAndFeel.Design;
#endregion

namespace DspDrv_AP
{
    static class Program
    {
        /// <summary>
        /// Static so MyApp can reach the layout for its file name and window position.
        /// </summary>
        public static MyLayout _Layout;
        public static MyApp _ap;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] Args)
        {
            // With no arguments the process exits with -1; otherwise it returns 0 even when Init
            // fails.
            if (Args.Length < 1)
            { return -1; }

            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            ConsoleNativeUtil.MiniDumper2_Init("DspDrv_AP.exe", false, 0);

            ConsoleAppHelper.EnableSkins();

            // this is stock shared startup (see oqlsafemode)
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // make sure RDB is already running
            bool rdbok = (RDB.RDBConnect(".") == 0);
            // Retries up to 30 times at 100 ms, about three seconds in all; startup continues even
            // if RDB never connects.
            if (!rdbok)
            {
                int attempts = 30;
                while (!rdbok && attempts > 0)
                {
                    attempts--;
                    Thread.Sleep(100);
                    rdbok = (RDB.RDBConnect(".") == 0);
                }
            }

            _ap = new MyApp();
            _Layout = new MyLayout(_ap);

            // Any failure to find or read AutomationPanel.xml is ignored, and PanelBackground then
            // stays Color.Empty.
            try
            {
                XmlDocument doc = new XmlDocument();

                // INI.Read expands the path the same way Init expands its file argument.
                string AutomationPanelXml = INI.Read(null, @"$SUPPORTDIR\AutomationPanel.xml");
                doc.Load(AutomationPanelXml);

                XmlElement consoleElement = doc.SelectSingleNode("Console") as XmlElement;

                Xml.ReadWritePropertyElement<System.Drawing.Color>(true, consoleElement, _ap, "PanelBackground", System.Drawing.Color.Empty);
            }
            catch (Exception ex)
            {
            }
            UserLookAndFeel.Default.SetSkinStyle(Defaults.SkinAP);
            if (_Layout.Init(Args))
            {
                Application.Run(_Layout);
            }
            return 0;
        }
    }
    /// <summary>
    /// Host object handed to the layout and its panels. It reports read-only, has no undo manager,
    /// and does nothing for panel add, remove, duplicate and layout notifications.
    /// </summary>
    class MyApp : IConsoleApp, IMessageBox
    {
        private System.Drawing.Color _PanelBackground = System.Drawing.Color.Empty;
        /// <summary>
        /// Write-only; it is set from AutomationPanel.xml and used by UpdatePanelBackground.
        /// </summary>
        public System.Drawing.Color PanelBackground
        {
            set { _PanelBackground = value; }
        }

        public UndoManager UndoManager {
            get { return null; }
        }

        public void UpdatePanelBackground(Object o)
        {
            ConsoleAppHelper.UpdatePanelBackground(o, _PanelBackground);
        }

        public string MessageBoxTitle
        {
            get
            {
                return "LayoutPanel";
            }
        }

        /// <summary>
        /// Titles the box with the layout file's base name, falling back to DspDrv_AP if that call
        /// throws.
        /// </summary>
        public void MessageBox(String Message)
        {
            string sBoxTitle = "DspDrv_AP";
            try
            {
                sBoxTitle = Path.GetFileNameWithoutExtension(Program._Layout.FilePath);
            }
            catch (System.Exception ex)
            {
            }
            DevExpress.XtraEditors.XtraMessageBox.Show(Message, sBoxTitle);
        }

        public bool CanAddPanel(String strPanelType, Boolean Precheck)
        {
            return LayoutForm.CanAddPanel(strPanelType, Precheck, this);
        }
        public bool CanClosePanel()
        {
            return true;
        }
        public void DuplicatePanel(LayoutForm lf, object p, Rectangle Bounds, string DisplayName)
        {}
        public void FillDuplicateMenu(DevExpress.XtraBars.BarSubItem menuDuplicate, DevExpress.XtraBars.ItemClickEventHandler Handler, LayoutForm Layout)
        {}
        public bool HandleHotKey(ref Message msg, Keys keyData)
        {
            return false;
        }
        public bool IsLayoutFloating(LayoutForm lf)
        {
            return false;
        }
        public void LayoutClosed(LayoutForm lf, bool Dirty = true)
        {}
        public void PanelActivated(Object uc, Object subobject)
        {}

        /// <summary>
        /// One property manager window is kept and reused until it is disposed.
        /// </summary>
        DevExpress.XtraEditors.XtraForm formPropertyManager;
        public void PanelProperties(Object uc, String DisplayName = null)
        {
            Console.Shared.PropertyManager PropertyManager = null;

            // On the first call, or after the window was closed and disposed, a skinned 720 by 480
            // host form is built. It is owned by the layout and placed 50 pixels right of and
            // below it, with a PropertyManager anchored to fill its client area.
            if ((null == formPropertyManager) || formPropertyManager.IsDisposed)
            {
                //create a host form
                formPropertyManager = new DevExpress.XtraEditors.XtraForm();

                formPropertyManager.LookAndFeel.UseDefaultLookAndFeel = false;
                formPropertyManager.LookAndFeel.Style = LookAndFeelStyle.Skin;
                formPropertyManager.LookAndFeel.SkinName = "Office 2007 Silver";

                formPropertyManager.Text = Resources.PropertyManager;
                formPropertyManager.StartPosition = FormStartPosition.Manual;
                formPropertyManager.MaximizeBox = false;
                formPropertyManager.MinimizeBox = false;
                formPropertyManager.Owner = Program._Layout;
                formPropertyManager.KeyPreview = true;

                //offset location with respect to AP...
                // the first time only
                Point pt = Program._Layout.DesktopLocation;
                pt.Offset(50, 50);

                formPropertyManager.Bounds = new Rectangle(pt,
                    new Size(720, 480));

                PropertyManager = new Console.Shared.PropertyManager(null);
                PropertyManager.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                formPropertyManager.Controls.Add(PropertyManager);
                PropertyManager.Bounds = formPropertyManager.ClientRectangle;
            }
            else
            {
                // On reuse, the existing PropertyManager is looked up inside the host form. If it
                // is not found, the window is still shown but no properties are loaded.
                PropertyManager = PanelHelper.GetPanelUserControl(formPropertyManager) as Console.Shared.PropertyManager;
            }

            formPropertyManager.Show();
            formPropertyManager.Restore();

            // With no target object, only the window is shown.
            if ((null != PropertyManager) && (null != uc))
            {
                //initalize the property browser's default config
                PropertyManager._ap = this;

                PropertyManager.ShowProperties(uc, DisplayName);
                //BringToFront can't be used, so bring panel's containing form to front
                PropertyManager.Parent.Handle.ShowWindowTop();
            }
        }

        public void SubObjectsSelected(IEnumerable<Object> SubObjects)
        { }

        public void _MsgNotify(String sMessage, Console.Shared.MsgLog.eMsgType eType = Console.Shared.MsgLog.eMsgType.ERROR)
        { }

		public System.Windows.Forms.DialogResult Toolbar_ExportBeforeImport()
		{
			throw new NotImplementedException();
		}
        public void OnPanelAdded(Object ucPanelAdded)
        {}
        public void OnPanelRemoved(Object ucPanelRemoved)
        {}

        public bool ReadOnly
        {
            get { return true; }
            set { }
        }

        public bool IsPanelToHide(string strPanelDisplayName)
        {
            return false;
        }

        public bool IsPropertyToHide(string strType, string strPropName, object[] objects)
        {
            return false;
        }
    }
}

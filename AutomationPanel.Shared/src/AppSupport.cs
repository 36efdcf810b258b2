using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Console.Shared
{
    /// <summary>Return codes of the RDB calls.</summary>
    public enum RDB_ERROR
    {
        RDB_NOERR = 0,
        RDB_ERROR = -1,
    }

    /// <summary>Switches of the suite's editors, from the root settings file.</summary>
    public static class BitOpt
    {
        public static bool ShowVerticalSpreadsheetEditorOnOpen
        {
            get { return INI.ReadBOOL("ShowVerticalSpreadsheetEditorOnOpen", false); }
        }
    }

    /// <summary>Trace output of the editors: "[level] text" to the trace listeners.</summary>
    public static class Logger
    {
        public static void Write(string Level, string Text)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("[{0}] {1:yyyy-MM-dd HH:mm:ss.fff} {2}", Level, DateTime.Now, Text));
        }
    }

    /// <summary>
    /// The errors of the last solution build ($SUPPORTDIR\logs\SolutionErr.log, one error a
    /// line, starting with the name of the procedure or script it is about).
    /// </summary>
    public static class BuildErrors
    {
        private static List<string> _Lines = new List<string>();

        public static void LoadBuildErrors()
        {
            var lines = new List<string>();
            try
            {
                string path = INI.MapFile("$SUPPORTDIR\\logs\\SolutionErr.log");
                if (File.Exists(path)) lines.AddRange(File.ReadAllLines(path, Encoding.Default).Where(l => l.Trim().Length > 0));
            }
            catch (IOException) { }
            _Lines = lines;
        }

        /// <summary>The errors about one procedure (or script).</summary>
        public static List<string> GetProcedureBuildErrors(string Name)
        {
            var list = new List<string>();
            if (string.IsNullOrEmpty(Name)) return list;
            foreach (string l in _Lines)
            {
                string t = l.TrimStart();
                if (t.StartsWith(Name, StringComparison.OrdinalIgnoreCase) && (t.Length == Name.Length || !char.IsLetterOrDigit(t[Name.Length]) && t[Name.Length] != '_'))
                    list.Add(l);
            }
            return list;
        }

        public static bool ScriptHasBuildError(string Name)
        {
            return GetProcedureBuildErrors(Name).Count > 0;
        }
    }

    /// <summary>Start-up settings of the Console programs.</summary>
    public static class ConsoleAppHelper
    {
        /// <summary>Turns on the skins of the forms (and registers the suite's own skin).</summary>
        public static void EnableSkins()
        {
            DevExpress.Skins.SkinManager.EnableFormSkins();
        }

        /// <summary>Marks the process DPI aware (Windows only).</summary>
        public static void InitDpiAware()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)
                SetProcessDPIAware();
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        /// <summary>Makes the WebBrowser control of this program emulate the given IE version (Windows registry).</summary>
        public static void SetBrowserControlEmulationVersion(int Version = 11000)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            try
            {
                string exe = Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly()?.Location ?? "");
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                    key?.SetValue(exe, Version, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (UnauthorizedAccessException) { }
        }

        /// <summary>The UI language: the culture named by the setting "GUILanguage" (none: the system's).</summary>
        public static void SetGUILanguage()
        {
            string lang = INI.Read("GUILanguage", "", "");
            if (string.IsNullOrEmpty(lang)) return;
            try
            {
                var ci = new CultureInfo(lang);
                Thread.CurrentThread.CurrentUICulture = ci;
                CultureInfo.DefaultThreadCurrentUICulture = ci;
            }
            catch (CultureNotFoundException) { }
        }

        /// <summary>Paints a panel (or the panel of a frame) with the solution's panel background.</summary>
        public static void UpdatePanelBackground(object o, Color Background)
        {
            if (Background.IsEmpty) return;
            Control c = PanelHelper.GetPanelUserControl(o as Control);
            if (c != null) c.BackColor = Background;
        }
    }

    /// <summary>A dialog that hosts one control (an editor) above OK and Cancel.</summary>
    public class DlgHost : XtraForm
    {
        private Control _Control;
        private readonly Panel _Buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };

        public DlgHost()
        {
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            cancel.SetBounds(_Buttons.Width - 90, 8, 80, 24);
            ok.SetBounds(_Buttons.Width - 180, 8, 80, 24);
            _Buttons.Controls.Add(ok);
            _Buttons.Controls.Add(cancel);
            Controls.Add(_Buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Control Control
        {
            get { return _Control; }
            set
            {
                if (_Control != null) Controls.Remove(_Control);
                _Control = value;
                if (_Control != null)
                {
                    _Control.Dock = DockStyle.Fill;
                    Controls.Add(_Control);
                    _Control.BringToFront();
                }
            }
        }
    }

    /// <summary>Renames a docking panel (its caption).</summary>
    public class DockPanelRename : RenameHelper<DevExpress.XtraBars.Docking.DockPanel>
    {
        protected override string Text
        {
            get { return Object.Text; }
            set { Object.Text = value; }
        }
    }

    /// <summary>Renames a document tab of the main window.</summary>
    public class MdiTabPageRename : RenameHelper<DevExpress.XtraTabbedMdi.XtraMdiTabPage>
    {
        protected override string Text
        {
            get { return Object.Text; }
            set { Object.Text = value; }
        }
    }

    /// <summary>Renames a tab page.</summary>
    public class TabPageRename : RenameHelper<DevExpress.XtraTab.XtraTabPage>
    {
        protected override string Text
        {
            get { return Object.Text; }
            set { Object.Text = value; }
        }
    }
}

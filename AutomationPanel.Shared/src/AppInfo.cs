using System;

using System.Reflection;

namespace Console.Shared
{
    public static class AppInfo
    {
        public static string Name = "AutomationPanel";

        /// <summary>
        /// Read once when the type initializes; with no managed entry point (a library hosted
        /// by a native program or a test runner) it is the application name.
        /// </summary>
        public static string ExeName = Assembly.GetEntryAssembly()?.GetName().Name ?? Name;

        public static string RegistryRoot
        { get { return @"HKEY_CURRENT_USER\Software\BRARANIX\CommonInterface"; } }

        public static bool RestrictGraphics = false;
        /// <summary>
        /// Read by ConsoleBrowsableAttribute for properties marked designer-only.
        /// </summary>
        public static bool DesignMode = false;
        public static bool Online = true;
        public static bool PerfLogEnabled = false;

    }
}

/*
 * Reports the name and version of the entry assembly and the name of the calling assembly,
 * returning a placeholder instead of throwing when a lookup fails. The entry-assembly values are
 * computed once and cached in static fields, and a placeholder is cached too after a failure.
 * AssemblyNameWithVer combines the two cached values into one string.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Model
{
    /// <summary>
    /// 指定したアセンブリの情報を取得するヘルパ
    /// </summary>
    internal static class AssemblyHelper
    {
        /// <summary>
        /// Null means the value has not been computed yet; once set, even to the failure text, it
        /// is never computed again.
        /// </summary>
        private static string _assemblyName;
        private static Version _assemblyVersion;
        private static string _assemblyNameWithVer;

        /// <summary>
        /// 呼び出し元dllのアセンブリ名を返す。<para>例：ModelFramework</para>
        /// </summary>
        internal static string DllAssemblyName
        {
            get 
            {
                // Not cached, because GetCallingAssembly reports whichever assembly invoked this
                // getter, and that can differ between callers.
                string assemblyName = null;

                try
                {
                    assemblyName = Assembly.GetCallingAssembly().GetName().Name;
                }
                catch
                {
                    assemblyName = "(get assembly name failed)";
                }
                return assemblyName;
            }
        }
        
        /// <summary>
        /// ENTRYアセンブリのアセンブリ名を返す。<para>例：AutomationPanel</para>
        /// </summary>
        internal static string AssemblyName
        {
            get
            {
                if (_assemblyName == null)
                {
                    try
                    {
                        // GetEntryAssembly returns null when the process was not started from a
                        // managed executable; the resulting NullReferenceException is caught and
                        // the placeholder is used.
                        _assemblyName = Assembly.GetEntryAssembly().GetName().Name;
                    }
                    catch
                    {
                        _assemblyName = "(get assembly name failed)";
                    }
                }
                return _assemblyName;
            }
        }
        
        /// <summary>
        /// ENTRYアセンブリのアセンブリバージョンを返す。
        /// </summary>
        internal static Version AssemblyVersion
        {
            get
            {
                if (_assemblyVersion == null)
                {
                    try
                    {
                        _assemblyVersion = Assembly.GetEntryAssembly().GetName().Version;
                    }
                    catch
                    {
                        // The fallback is an empty Version, which prints as 0.0.
                        _assemblyVersion = new Version();
                    }
                }
                return _assemblyVersion;
            }
        }

        /// <summary>
        /// ENTRYアセンブリのアセンブリ名とアセンブリバージョンを返す。<para>例：Visual Test v4.6</para>
        /// </summary>
        internal static string AssemblyNameWithVer
        {
            get
            {
                if (_assemblyNameWithVer == null)
                {
                    try
                    {
                        string name = AssemblyName;
                        string ver = AssemblyVersion.ToString(2);
                        _assemblyNameWithVer = name + " " + ver;
                    }
                    catch
                    {
                        _assemblyNameWithVer = "(get assembly name failed)";
                    }
                }
                return _assemblyNameWithVer;
            }
        }
    }
}

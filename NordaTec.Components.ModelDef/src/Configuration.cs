/*
 * Holds process-wide settings in static fields: solution path, execution directory, logs directory
 * and edit mode, each empty until a caller assigns it. Most other properties return fixed
 * constants and act as compile-time feature switches. Assigning LogsDir stores the value and then
 * immediately calls EventLog.WriteLog. The assembly title is read by reflection from the attribute
 * declared just below and is reused as the message box title. The edit mode has two valid values,
 * empty or "VSATesting", and VSATestingMode reports which one is set.
 */
using System;
using System.Reflection;

// the title names the log file and the message boxes (Configuration.AssemblyTitle)
[assembly: AssemblyTitle("NordaTec.Components.ModelDef")]

namespace NordaTec.Components.ModelDef
{
    internal class Configuration
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process; it stays empty until the
        /// setter runs.
        /// </summary>
        private static string _SolutionPath = string.Empty;
        private static string _ExecuteDir = string.Empty;
        private static string _LogsDir = string.Empty;
        private static string _EditMode = string.Empty;

        public Configuration()
        {
        }
        
        public static bool SupportCADX
        {
            get
            {
                return true;
            }
        }
        
        public static string SolutionPath
        {
            set
            {
                Configuration._SolutionPath = value;
            }
            get
            {
                return Configuration._SolutionPath;
            }
        }

        public static string SolutionName
        {
            get
            {
                // Returns only the last path segment, so "C:\work\Plant.sln" gives "Plant.sln",
                // and an empty SolutionPath gives an empty name.
                return System.IO.Path.GetFileName(Configuration.SolutionPath);
            }
        }

        public static string ExecuteDir
        {
            set
            {
                Configuration._ExecuteDir = value;
            }
            get
            {
                return Configuration._ExecuteDir;
            }
        }

        public static string LogsDir
        {
            set
            {
                Configuration._LogsDir = value;
                // The field is assigned before the call, so LogsDir already returns the new
                // directory while EventLog.WriteLog runs; the call repeats on every assignment,
                // even when the same value is set again.
                EventLog.WriteLog();
            }
            get
            {
                return Configuration._LogsDir;
            }
        }

        public static string EditMode
        {
            set
            {
                Configuration._EditMode = value;
            }
            get
            {
                return Configuration._EditMode;
            }
        }

        /// <summary>
        /// This is the only non-empty edit mode that ValidateEditMode accepts and the one value
        /// VSATestingMode tests for.
        /// </summary>
        private const string K_EDITMODE_VSATESTING = "VSATesting";

        /// <summary>
        /// This and the other IsCommon properties below are hard-wired to false; changing any of
        /// them requires a rebuild.
        /// </summary>
        public static bool IsCommonSamplingInterval
        {
            get
            {
                return false;
            }
        }

        public static bool IsCommonSamplingDecimationCount
        {
            get
            {
                return false;
            }
        }

        public static bool IsCommonOverrunErrorProcessType
        {
            get
            {
                return false;
            }
        }

        public static bool IsCommonBufferOverrunErrorProcessType
        {
            get
            {
                return false;
            }
        }

        public static bool IsCommonTHDataDecimation
        {
            get
            {
                return false;
            }
        }

        public static bool IsCommonTHMonitorInterval
        {
            get
            {
                return false;
            }
        }

        public static bool IsCommonStepStartEventType
        {
            get
            {
                return false;
            }
        }

        public static string[] ProhibitCharForSubsystemName
        {
            get
            {
                return new string[] { "44" };
            }
        }

        public static bool SilentMode
        {
            get
            {
                return false;
            }
        }

        public static bool UpdateModelWithoutMessage
        {
            get
            {
                return false;
            }
        }

        public static bool DetectBrokenLink
        {
            get
            {
                return true;
            }
        }

        public static bool IgnoreDefaultValue
        {
            get
            {
                return false;
            }
        }

        public static bool AdoptSpecifiedValue
        {
            get
            {
                return false;
            }
        }

        public static string AssemblyTitle
        {
            get
            {
                // GetCustomAttribute returns null when the executing assembly has no title
                // attribute, and the "as" cast also yields null on a type mismatch; both cases
                // produce an empty title.
                AssemblyTitleAttribute assemblyTitleAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
                if (assemblyTitleAttribute == null)
                {
                    return string.Empty;
                }
                return assemblyTitleAttribute.Title;
            }
        }

        public static string MessageBoxTitle
        {
            get
            {
                return Configuration.AssemblyTitle;
            }
        }

        public static bool VSATestingMode
        {
            get
            {
                // Ordinal, case-sensitive comparison, so "vsatesting" is not treated as testing
                // mode.
                return Configuration._EditMode == K_EDITMODE_VSATESTING;
            }
        }

        /// <summary>
        /// Checks a candidate value without storing it: null or empty gives true, exactly
        /// "VSATesting" gives true, anything else false. The EditMode setter itself accepts any
        /// string, so callers must run this check first.
        /// </summary>
        public static bool ValidateEditMode(string editMode)
        {
            if (string.IsNullOrEmpty(editMode))
            {
                return true;
            }
            else if (editMode == K_EDITMODE_VSATESTING)
            {
                return true;
            }

            return false;
        }
    }
}

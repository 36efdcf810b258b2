/*
 * Supplies a dropdown of procedure names for a property editor and builds macro-prefixed folder
 * paths. On the first call, GetStandardValues scans the procedure folder and all its subfolders
 * for .tsc files, reduces each to a bare name, sorts the names and caches the array on this
 * instance. The static helpers pass paths to ImportedAPI and return its result.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.IO;

namespace Model
{
    public class FileNameConverter : StringConverter
    {
        public const string calneNixMacro_SYSTEMDir = @"$SYSTEMDIR\";
        public const string calneNixMacro_SUPPORTDir = @"$SUPPORTDIR\";
        public const string calneNixMacro_DATADir = @"$DATADIR\";
        public const string calneNixMacro_EXECUTEDir = @"$EXECUTEDIR\";

        /// <summary>
        /// Joins to "$SUPPORTDIR\test"; the SUPPORTDIR macro already ends in a backslash.
        /// </summary>
        private const string k_procedureFolderPath = FileNameConverter.calneNixMacro_SUPPORTDir + "test";

        public const string calneNixMacro_VXIDir = FileNameConverter.calneNixMacro_SUPPORTDir + "VXI";
        public const string calneNixMacro_DB = FileNameConverter.calneNixMacro_SUPPORTDir + "DB";
        /// <summary>
        /// The DB path has no trailing backslash, so the separator is added here, giving
        /// "$SUPPORTDIR\DB\Customer".
        /// </summary>
        public const string k_akaFolderPath = FileNameConverter.calneNixMacro_DB + @"\Customer";
        public const string k_aliasFolderPath = FileNameConverter.calneNixMacro_DB + @"\Alias";
        public const string k_logsFolderPath = calneNixMacro_SUPPORTDir + @"logs";
        public const string DriverConfigRootFolderPath = calneNixMacro_SUPPORTDir + @"AD-XPRTS";

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        private string[] m_procedureArray;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The cache is filled once and never refreshed, so files added later will not appear
            // for this instance.
            if (m_procedureArray == null)
            {
                m_procedureArray = GetProcedureArray();
            }

            return new StandardValuesCollection(m_procedureArray);
        }

        private string[] GetProcedureArray()
        {
            // Directory.GetFiles throws if the resolved folder does not exist.
            string[] result = Directory.GetFiles(FileNameConverter.GetAbsolutePath(k_procedureFolderPath),
                                                 "*.tsc", SearchOption.AllDirectories);

            for (int i = 0; i < result.Length; ++i)
            {
                // For example, "...\test\sub\Run.tsc" becomes "Run"; same-named files in different
                // subfolders stay as duplicates.
                result[i] = Path.GetFileNameWithoutExtension(result[i]);
            }

            Array.Sort(result);
         
            return result;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning false lets the user type names that are not in the list.
            return false;
        }

        public static string GetAbsolutePath(string filePath)
        {
            string result = filePath;

            // The buffer's capacity of 261 is also passed to the call as its length limit.
            StringBuilder buffer = new StringBuilder(261);
            ImportedAPI.INIReadEx("", "", result, buffer, buffer.Capacity, null);
            result = buffer.ToString();

            return result;
        }

        public static string ConvertToiTestMacroPath(string filePath)
        {
            string result = ImportedAPI.ConvertToiTestMacro(filePath);

            return result;
        }
    }
}

/*
 * Lists installed modules by finding subfolders that hold a module.xml with a module ID.
 * GetDeviceModules scans one folder, and GetModules scans every category folder under the Modules
 * directory. Both go through GetModulesInFolder, which appends to the ID and name lists in step,
 * so equal indexes describe one module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Console.Shared
{
    public static class Modules
    {
        /// <summary>
        /// Folders whose module.xml yields an empty ID are skipped. Any exception is swallowed, and
        /// entries already appended are kept.
        /// </summary>
        public static void GetModulesInFolder(string sModuleFolderPath, ref List<String> aModuleIDs,
                                              ref List<String> aModuleNames)
        {
            try
            {
                var folderModules = Directory.GetDirectories(sModuleFolderPath, "*", SearchOption.TopDirectoryOnly);
                foreach (string moduleFolder in folderModules)
                {
                    string sModuleID = GetModuleID(String.Format("{0}\\module.xml", moduleFolder));
                    if (sModuleID.Length > 0)
                    {
                        // "...\Device\Pump" gives the name "Pump" (Mono lists ".../Device/Pump").
                        int nIndex = moduleFolder.LastIndexOfAny(new[] { '\\', '/' });
                        var sName = moduleFolder.Substring(nIndex + 1);

                        aModuleIDs.Add(sModuleID);
                        aModuleNames.Add(sName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void GetDeviceModules(ref List<String> aModuleIDs, ref List<String> aModuleNames)
        {
            String sModuleFolderPath = null;
            sModuleFolderPath = INI.Read(null, String.Format("$SUPPORTDIR\\Modules\\Device\\"), "");

            GetModulesInFolder(sModuleFolderPath, ref aModuleIDs, ref aModuleNames);
        }

        /// <summary>
        /// An error while listing the top Modules folder is not caught here.
        /// </summary>
        public static void GetModules(ref List<String> aModuleIDs, ref List<String> aModuleNames)
        {
            string modulePath = INI.Read(null, "$SUPPORTDIR\\Modules\\", "");

            var folderModules = Directory.GetDirectories(modulePath, "*", SearchOption.TopDirectoryOnly);

            foreach (var folder in folderModules)
                GetModulesInFolder(folder, ref aModuleIDs, ref aModuleNames);
        }

        /// <summary>
        /// Returns the trimmed value of the node read just after the first node named "prefix"; for
        /// example, " PMP " inside &lt;prefix&gt; gives "PMP". A missing or malformed file, or one
        /// with no prefix, gives "".
        /// </summary>
        public static string GetModuleID(string strFile)
        {
            XmlTextReader reader = new XmlTextReader(strFile);
            if (reader == null)
                return "";

            // Stops the reader from resolving external resources such as DTDs.
            reader.XmlResolver = null;

            bool bEntered = false;
            try
            {
                while (reader.Read())
                {
                    if (reader.Name == "prefix")
                        bEntered = true;
                    else
                        if (bEntered)
                        {
                            var val = reader.Value;
                            if (val != null)
                                val = val.Trim();

                            return val;
                        }
                }

            }
            catch
            {
                // Invalid property value. Ignore and continue to read properties
            }
            return "";
        }
    }
}

/*
 * Reads one device definition XML file into fields, then uses them to add or remove driver
 * instances in a driver config file and to add or remove modules in the solution. Load must run
 * first, because every other method depends on the prefix, limits, template, module ID and
 * location it fills in. GetNewDrvInstanceName scans the config file for driver names and DEVICE_ID
 * values already in use. AddDriver then fills the configdrv_start template with the chosen name,
 * number and ID, appends it and registers it with a Module. AddModule picks the first free module
 * ID, merges the module, then collects the drivers config.drv links to that ID.
 */
using Console.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace SolutionData
{
    public class DeviceDef
    {
        //Device Type
        public enum DeviceTypeEnum {
            /// <summary>
            /// Implicit values are Unknown 0, Driver 1 and Module 2; DEVICE_MODULE_TYPE is an alias
            /// of Module, so the two compare equal.
            /// </summary>
            Unknown,
            Driver,
			Module,
            // names SolutionEditors uses: a device made by a module, and a virtual device (found by its module ID)
            DEVICE_MODULE_TYPE = Module,
            DEVICE_VIRTUAL_TYPE = 4,
            // a device type SolutionBuilder names: its devices get no instance number
            PIN = 3
        }

        private string _DeviceClass;
        public string DeviceClass => _DeviceClass;

        /// <summary>
        /// Set by Load; false means a required field is missing, yet Load still returns true, so
        /// callers must check IsValid themselves.
        /// </summary>
        private bool _Valid;

        private DeviceTypeEnum _DeviceType;
        public DeviceTypeEnum DeviceType => _DeviceType;

        private string _DriverPrefix = "";
        public string DriverPrefix => _DriverPrefix;

        public bool IsValid => _Valid;

        private string _DisplayName = "";
        public string DisplayName => _DisplayName;

        private string _Description = "";
        public string Description => _Description;

        /// <summary>
        /// Load reads this with a default of -1, so a file without max_instances always ends up
        /// invalid rather than keeping 1.
        /// </summary>
        private int _MaxInstances = 1;
        public int MaxInstances => _MaxInstances;

        /// <summary>
        /// Starting number for the automatic instance search in GetNewDrvInstanceName; Load sets 0
        /// for display names starting with "CanNeo", otherwise 1.
        /// </summary>
        private int _FirstInstance = 1;
        public int FirstInstance => _FirstInstance;

        /// <summary>
        /// A key passed to INI.Read to get the path of the driver config file; it is not used as a
        /// path directly.
        /// </summary>
        private string _DrvFileName = "";
        /// <summary>
        /// Template text with $DRVINSTANCENUM, $DRVINSTANCE and $DEVICEID placeholders, which
        /// AddDriver fills in and writes, one line per entry.
        /// </summary>
        private string _ConfigDrvText = "";

        private string _ModuleID = "";
        /// <summary>
        /// Must start with $SUPPORTDIR, $SYSTEMDIR or $ZIPFILE\ for AddModule to do anything; any
        /// other value makes it return null.
        /// </summary>
        private string _ModuleLocation = "";

        private string _FilePath;
        public string FilePath => _FilePath;

        /// <summary>
        /// When false, instance 1 is named by the prefix with trailing underscores removed, and the
        /// numbering of later instances changes too (see GetNewDrvInstanceName).
        /// </summary>
        private bool _first_instance_has_num = true;

        /// <summary>
        /// Null until Load has stored a path, because Path.GetFileNameWithoutExtension returns null
        /// for null.
        /// </summary>
        public string Name {
            get {
                return Path.GetFileNameWithoutExtension(_FilePath);
            }
        }

        public string ModuleID {
            get {
                return _ModuleID;
            }
            // Overrides the value Load read; AddModule uses it as the base that numeric suffixes
            // are appended to.
            set {
                this._ModuleID = value;
            }
        }

        public bool FirstInstanceHasNum {
            get {
                return _first_instance_has_num;
            }
        }

        /// <summary>
        /// Returns false only for a refused Battery definition or when reading throws (after a
        /// message box); any other file returns true, with validity reported separately through
        /// IsValid.
        /// </summary>
        public bool Load(String FilePath)
        {
            try
            {
                var xdoc = new XmlDocument();
                xdoc.Load(FilePath);

                String systemtype = xdoc.DocumentElement.ReadChildElement<String>("systemtype", "").Trim();

                // Battery definitions are refused outright unless Solution.IsBRIRIBEX is set. An empty
                // systemtype never blocks loading.
                if (!String.IsNullOrEmpty(systemtype) && !Solution.IsBRIRIBEX && (String.Compare("Battery", systemtype, true) == 0))
                {
                    return false;
                }

                // Stored only after the Battery check, so a refused file leaves FilePath and the
                // other fields as they were.
                this._FilePath = FilePath;

                _DeviceClass = xdoc.DocumentElement.ReadChildElement<String>("deviceclass", "");

                var installNode = xdoc.DocumentElement.SelectSingleNode("install");
                _DisplayName = installNode.ReadChildElement<String>("name", "");
                _Description = installNode.ReadChildElement<String>("description", "");
                _MaxInstances = installNode.ReadChildElement<Int32>("max_instances", -1);
                _DeviceType = installNode.ReadChildElement<DeviceTypeEnum>("device_type", DeviceTypeEnum.Unknown);
                _DriverPrefix = installNode.ReadChildElement<String>("driver_prefix", "");

                _DrvFileName = installNode.ReadChildElement<String>("drv_file_name", "");
                _ConfigDrvText = installNode.ReadChildElement<String>("configdrv_start", "");

                _ModuleID = installNode.ReadChildElement<String>("module_id", "");
                _ModuleLocation = installNode.ReadChildElement<String>("module_location", "");

                _first_instance_has_num = installNode.ReadChildElement<Boolean>("first_instance_has_num", true);
                // Reset on every Load so a previous CanNeo definition does not leave it at 0.
                _FirstInstance = 1;

                if (_DisplayName.StartsWith("CanNeo"))
                {
                    _FirstInstance = 0;
                }

                _Valid = true;

                // Every type needs a class, name, description, driver prefix and a positive
                // max_instances; Driver and Module types then need their own extra fields below.
                if (DeviceType == DeviceTypeEnum.Unknown
                    || String.IsNullOrEmpty(DeviceClass)
                    || String.IsNullOrEmpty(DisplayName)
                    || String.IsNullOrEmpty(Description)
                    || _MaxInstances <= 0
                    || String.IsNullOrEmpty(DriverPrefix))
                {
                    _Valid = false;
                }
                else if (_DeviceType == DeviceTypeEnum.Driver)
                {
                    // A Driver cannot be added without both the config file key and the template
                    // to write into it.
                    if (String.IsNullOrEmpty(_DrvFileName) || String.IsNullOrEmpty(_ConfigDrvText))
                    {
                        _Valid = false;
                    }
                }
                else if (_DeviceType == DeviceTypeEnum.Module)
                {
                    if (String.IsNullOrEmpty(_ModuleID) || String.IsNullOrEmpty(_ModuleLocation))
                    {
                        _Valid = false;
                    }
                }

                // Reached for both valid and invalid definitions.
                return true;
            }
            catch(Exception ex)
            {
                // Fields read before the failure stay filled in, but _Valid is not reset here.
                MessageBox.Show("Error while reading devices XML file: " + FilePath + " Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A negative Num asks for the first free number, which is written back into Num; a
        /// non-negative Num requests that exact instance. DeviceID comes back as the lowest
        /// positive ID not yet in the file. Throws when the limit is reached or the requested name
        /// exists; returns null if the automatic search finds no free name.
        /// </summary>
        private string GetNewDrvInstanceName(ref Int32 Num, out Int32 DeviceID)
        {
            //register driver in config.drv for selected module
            string configDrvPath = INI.Read(null, this._DrvFileName, "");
            string newDrvName = null;
            DeviceID = 0;


            // A missing config file is read as an empty stream, so no names are in use and
            // DeviceID comes out as 1.
            using (var drvFile = new System.IO.StreamReader(File.Exists(configDrvPath) ? (Stream)File.OpenRead(configDrvPath) : Stream.Null, System.Text.Encoding.Default))
            {
                var driverNames = new HashSet<String>(StringComparer.InvariantCultureIgnoreCase);
                var deviceIDs = new HashSet<Int32>();

                while (!drvFile.EndOfStream)
                {
                    var line = drvFile.ReadLine();
                    var sections = line.Split(',');
                    // Only lines with at least name, key and value fields count; for example
                    // "Chg_1, DEVICE_ID, 5" records ID 5 and the name Chg_1.
                    if (sections.Length >= 3)
                    {
                        sections[1] = sections[1].Trim();
                        // The key comparison is case-sensitive, while TryParse accepts the
                        // surrounding spaces left in the value field.
                        if (0 == String.Compare(sections[1], "DEVICE_ID"))
                        {
                            if (Int32.TryParse(sections[2], out Int32 tmp))
                            {
                                deviceIDs.Add(tmp);
                            }
                        }

                        var drvName = sections[0].Trim();

                        // A name counts as an instance when it starts with the prefix, when it
                        // equals the prefix without trailing underscores and the first instance
                        // has no number, or, for "CanNeo#_", when # matches digits, so "CanNeo12_"
                        // matches.
                        if (drvName.StartsWith(this._DriverPrefix)
                            || (!this._first_instance_has_num && String.Equals(drvName, this._DriverPrefix.TrimEnd('_'), StringComparison.InvariantCultureIgnoreCase))
                            || (this._DriverPrefix.StartsWith("CanNeo#_") && Regex.IsMatch(drvName, "^" + Regex.Escape(this._DriverPrefix).Replace("\\#", "\\d+") + "$", RegexOptions.IgnoreCase)))
                        {
                            if (this._DriverPrefix == "CanNeo" && drvName.Length > 1 + this._DriverPrefix.Length)
                            {
                                //skip NEOCanDB-#, etc
                                continue;
                            }

                            // The set keeps each name once, however many lines the driver has, so
                            // the count below is the number of distinct instances.
                            if (!String.IsNullOrEmpty(drvName) && !driverNames.Contains(drvName))
                            {
                                driverNames.Add(drvName);
                            }
                        }
                    }
                }

                //check if maximum instances are reached
                if (driverNames.Count < this._MaxInstances)
                {
                    if (Num >= 0)
                    {
                        //Add specific driver instance number
                        if (_DriverPrefix.StartsWith("CanNeo#_"))
                        {
                            // For example, Num 2 gives "CanNeo2_".
                            newDrvName = _DriverPrefix.Replace("#", Num.ToString());
                        }
                        else if (!this._first_instance_has_num)
                        {
                            // For prefix "Cam_": Num 1 gives "Cam" and Num 2 gives "Cam_1". A
                            // prefix containing "Pendant" keeps Num unchanged, so Num 2 gives
                            // "Pendant_2" for "Pendant_".
                            if (Num == 1) {
                                newDrvName = _DriverPrefix.TrimEnd('_');
                            }
                            else if (this._DriverPrefix.Contains("Pendant")) {
                                newDrvName = _DriverPrefix + Num.ToString();
                            }
                            else {
                                newDrvName = this._DriverPrefix + (Num - 1).ToString();
                            }
                        }
                        else {
                            newDrvName = this._DriverPrefix + Num.ToString();
                        }

                        if (driverNames.Contains(newDrvName))
                        {
                            throw new Exception(string.Format(Resources.ERR_ADDMODULE_INSTANCE_IN_USE, DisplayName, Num));
                        }
                    }
                    else
                    {
                        //Find first available driver instance number
                        for (var i = this._FirstInstance; i <= this._MaxInstances; i++)
                        {
                            string drvInstanceName = this._DriverPrefix.StartsWith("CanNeo#_") ? this._DriverPrefix.Replace("#", i.ToString()) : this._DriverPrefix + i.ToString();
                            if (!driverNames.Contains(drvInstanceName))
                            {
                                newDrvName = drvInstanceName;
                                Num = i;
                                break;
                            }
                        }
                    }

                    {
                        // Lowest positive unused ID; with IDs {1, 2, 4} in the file this yields 3.
                        // It is computed even when no name was found.
                        DeviceID = 1;
                        while (deviceIDs.Contains(DeviceID))
                        {
                            DeviceID += 1;
                        }
                    }
                }
                else
                {
                    //Max instances reached
                    throw new Exception(string.Format(Resources.ERR_ADDMODULE_MAXINSTANCES, DisplayName, _MaxInstances));
                }

            }

            return newDrvName;
        }

        /// <summary>
        /// Add device driver, optionally registering it with the given module
        /// </summary>
        /// <param name="NewNum"></param>
        /// <param name="Module"></param>
        /// <returns>Driver instance names that were added</returns>
        public IEnumerable<string> AddDriver(Int32 NewNum, Module Module)
        {
            // Resolves the name, number and ID first; nothing is written if that throws or returns
            // no name.
            var DeviceID = 0;
            var newDrvName = GetNewDrvInstanceName(ref NewNum, out DeviceID);

            if (String.IsNullOrEmpty(newDrvName))
            {
                return null;
            }

            //Replace variables in drivers .ini file
            var lines = this._ConfigDrvText.Split('\n').ToList();

            for (var i = 0; i < lines.Count; i++)
            {
                var Line = lines[i].Trim();

                // $DRVINSTANCENUM must be replaced before $DRVINSTANCE, which is its prefix; the
                // other order would turn it into the name followed by "NUM". For example, name
                // Chg_2, number 2 and ID 3 turn "$DRVINSTANCE, DEVICE_ID, $DEVICEID" into "Chg_2,
                // DEVICE_ID, 3".
                Line = Line.Replace("$DRVINSTANCENUM", NewNum.ToString());
                Line = Line.Replace("$DRVINSTANCE", newDrvName);
                Line = Line.Replace("$DEVICEID", DeviceID.ToString());

                if (string.IsNullOrEmpty(Line))
                {
                    lines.RemoveAt(i);
                    // Steps back so the line that moves into this index is not skipped.
                    i--;
                }
                else
                {
                    lines[i] = Line;
                }

            }

            //Write device line to driver .ini file
            {
                var configDrvPath = INI.Read(null, _DrvFileName, "");

                // Creates the file on the first driver and appends afterwards, using the same
                // Encoding.Default that GetNewDrvInstanceName reads with.
                if (!File.Exists(configDrvPath))
                {
                    File.WriteAllLines(configDrvPath, lines, Encoding.Default);
                }
                else
                {
                    File.AppendAllLines(configDrvPath, lines, Encoding.Default);
                }
            }

            //Add to module and register in module.briribex.xml
            if (Module != null)
            {
                // Runs only after the config lines are written, so the module is told about a
                // driver that already exists in the file.
                Module.AddRemoveDriver(true, newDrvName);
            }

            return new string[] { newDrvName };
        }
        /// <summary>
        /// Remove device driver, optionally unregistering it from the given module
        /// </summary>
        /// <param name="DrvInstanceName"></param>
        /// <param name="Module"></param>
        /// <returns>True on success</returns>
        public bool RemoveDriver(String DrvInstanceName, Module Module)
        {
            // Resolves the same config file path as AddDriver; returns true whenever the calls
            // return without throwing.
            var drvFilePath = INI.Read(null, _DrvFileName, "");

            DrvFile.RemoveDriver(drvFilePath, DrvInstanceName);

            //Remove from module and register in module.briribex.xml
            if (Module != null)
            {
                Module.AddRemoveDriver(false, DrvInstanceName);
            }

            return true;
        }

        /// <summary>
        /// Add module to solution
        /// </summary>
        /// <returns>Driver instance names of the added module</returns>
        public IEnumerable<String> AddModule()
        {
            // Module IDs already in the solution, compared with the candidate without regard to
            // case.
            var allModuleIDs = Solution.SourcesAry;
            var ModuleSuffix = 1;

            // find first unused moduleid
            string NewModuleID;
            // Appends 1, 2, … to the base ID until no match is found; with "Mod1" and "Mod2"
            // taken, the result is "Mod3".
            while (true)
            {
                NewModuleID = this._ModuleID + ModuleSuffix.ToString();

                var foundMod = allModuleIDs.FirstOrDefault((x) => String.Compare(NewModuleID, x, true) == 0);
                if (foundMod == null)
                {
                    break;
                }
                ModuleSuffix += 1;
            }

            // The suffix doubles as an instance count; with max_instances 2 and Mod1 and Mod2
            // taken, suffix 3 throws.
            if (ModuleSuffix > this._MaxInstances)
            {
                throw new Exception(string.Format(Resources.ERR_ADDMODULE_MAXINSTANCES, DisplayName, _MaxInstances));
            }

            var zipPrefix = $"$ZIPFILE\\";

            String ModuleLocation;
            var isZipLocation = this._ModuleLocation.StartsWith(zipPrefix, StringComparison.InvariantCultureIgnoreCase);
            if (this._ModuleLocation.StartsWith("$SUPPORTDIR", StringComparison.InvariantCultureIgnoreCase))
            {
                ModuleLocation = INI.Read(null, this._ModuleLocation, "");
            }
            else if (this._ModuleLocation.StartsWith("$SYSTEMDIR", StringComparison.InvariantCultureIgnoreCase)) {
                ModuleLocation = INI.Read(null, this._ModuleLocation, "");
            } 
            else if (isZipLocation)
            {
                var zipFilePath = new StringBuilder(1024);
                Solution.GetNewSolutionZip(zipFilePath, zipFilePath.Capacity);
                // Builds "$ZIP$<new solution zip path>$<rest of the location>"; the buffer's
                // capacity is passed as its size.
                ModuleLocation = $"$ZIP${zipFilePath.ToString()}${this._ModuleLocation.Substring(zipPrefix.Length)}";
            }
            else
            {
                return null;
            }

            var ModuleName = Path.GetFileName(ModuleLocation);
            // For "$ZIPFILE\M.xml", GetFileName yields "<zip file name>$M.xml", and the text after
            // the last '$' leaves "M.xml".
            if (isZipLocation)
            {
                var idx = ModuleName.LastIndexOf('$');
                if (idx >= 0)
                {
                    ModuleName = ModuleName.Substring(idx + 1);
                }
            }

            if (!Module.Add(ModuleLocation, NewModuleID, ModuleName, false))
            {
                // An empty ID matches no driver below, so a failed merge always ends in the
                // exception.
                NewModuleID = "";
            }

            var newDrvNames = new List<String>();
            // Re-read after Module.Add so the drivers the merge wrote are visible.
            var drvFilePath = Path.Combine(Solution.Dir, "config.drv");
            var drvFile = new DrvFile();
            drvFile.Load(drvFilePath);
            // The first driver with the new MODULE_ID (compared case-sensitively) is always kept;
            // later ones only if they have a non-blank LOAD FILE value.
            foreach (var drvName in drvFile.DrvInstanceNames)
            {
                if (drvFile.TryGetValue(drvName, "MODULE_ID", out string moduleID))
                {
                    if (string.Compare(NewModuleID, moduleID) == 0)
                    {
                        // if we have one, skip drivers with no load file
                        if (newDrvNames.Count > 0)
                        {
                            if (!drvFile.TryGetValue(drvName, "LOAD FILE", out var loadFile))
                            {
                                continue;
                            }
                            loadFile = loadFile.Trim();
                            if (string.IsNullOrEmpty(loadFile))
                            {
                                continue;
                            }
                        }

                        if (!newDrvNames.Contains(drvName))
                        {
                            newDrvNames.Add(drvName);
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(NewModuleID) || newDrvNames.Count == 0)
            {
                // A non-empty DoModuleMergeFailMsg entry from INI.Read takes precedence over the
                // built-in message.
                var msg = INI.Read("DoModuleMergeFailMsg", "", "");
                if (string.IsNullOrEmpty(msg))
                {
                    msg = Resources.ERR_ADDMODULE_UNKNOWN;
                }
                throw new Exception(msg);
            }


            if (newDrvNames.Count <= 0)
            {
                return null;
            }

            return newDrvNames;
        }
        /// <summary>
        /// Remove module from solution
        /// </summary>
        /// <param name="DrvInstanceName"></param>
        /// <returns>True on success</returns>
        public Boolean RemoveModule(String DrvInstanceName)
        {
            // Finds the module through the MODULE_ID entry of the given driver instance; returns
            // false if that entry is missing, and throws if the module cannot be removed.
            var drvFilePath = Path.Combine(Solution.Dir, "config.drv");
            var drvFile = new DrvFile();
            //parse drv file
            drvFile.Load(drvFilePath);

            string moduleID;
            if (!drvFile.TryGetValue(DrvInstanceName, "MODULE_ID", out moduleID))
            {
                return false;
            }

            if (!Module.Remove(moduleID, false))
            {
                var msg = INI.Read("DoModuleMergeFailMsg", "", "");
                if (string.IsNullOrEmpty(msg))
                {
                    msg = Resources.ERR_REMOVEMODULE_UNKNOWN;
                }
                throw new Exception(msg);
            }

            return true;
        }
    }
}

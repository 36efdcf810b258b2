/*
 * Keeps the solution's list of devices, built lazily on first use from several sources. Load
 * gathers valid device definitions from the installation folder, module IDs from each module's
 * config.drv, and the solution's own config.drv files. It then creates devices in three passes: by
 * explicit DEVICE_DEF entry, by module.xml, and by driver prefix. In BRIRIBEX mode it groups
 * devices that share a module ID under one parent. The typed query methods read settings directly
 * from the loaded drv files. AddDevice and RemoveEx keep the definition, the root config.drv and
 * DriverDB in step with the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SolutionData.Properties;
using Console.Shared;


namespace SolutionData {
    public class DeviceCollection : ISolutionCollection {

        /// <summary>
        /// Argument bundle for AddNew when a device is added for a specific module.
        /// </summary>
        public class AddNewArgs {
            public DeviceDef DeviceDef;
            public Module Module;
        }

        /// <summary>
        /// Every read goes through Load, so the first access builds the whole collection.
        /// </summary>
        public BindingListEx<Device> Devices {
            get {
                Load();
                return _Devices;
            }
        }
        BindingListEx<Device> _Devices;

        List<DeviceDef> _DeviceDefs;
        Dictionary<string, DrvFile> _DrvFiles;

        HashSet<string> _KnownDeviceClasses = null;

        /// <summary>
        /// Filled in Load from the modules' config.drv files. The first MODULE_ID seen for an
        /// instance name wins, and names are compared ignoring case.
        /// </summary>
        Dictionary<string, string> _ModuleDrvInstanceNameToModuleID = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #region ISolutionCollection
        public object Items { get { return Devices; } }
        public UndoManager UndoManager {
            get{ return _UndoManager ??= new UndoManager(); }
        }
        public bool IsDirty {
            get { return IsLoaded && SolutionCollectionHelper.GetDirty(this); }
            set { SolutionCollectionHelper.SetDirty(this, value); }
        }
        public string CopyPasteFormat => "";
        UndoManager _UndoManager;
        /// <summary>
        /// SubDir carries the instance number; an empty or non-numeric value (the callers pass ""
        /// for the dialog's 0) asks for the first free instance (-1). Clone is either
        /// AddNewArgs, which carries a module, or a bare DeviceDef; any other type adds nothing and
        /// returns null.
        /// </summary>
        public object AddNew(string SubDir, object Clone) {
            int inst;
            // For example, "3" gives instance 3, while "" or "abc" gives -1.
            if (!int.TryParse(SubDir, out inst)) inst = -1;
            var newArgs = Clone as AddNewArgs;
            if(newArgs != null)
                return AddDevice(newArgs.DeviceDef, inst, newArgs.Module);
            var def = Clone as DeviceDef;
            if (def == null) return null;
            return AddDevice(def, inst, null);
        }
        /// <summary>
        /// Only the NameInUse reason performs a lookup, with a case-sensitive comparison of Name.
        /// Every other reason returns null.
        /// </summary>
        public object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find) {
            object Ret = null;
            if(Reason == FindItemReason.NameInUse)
                Ret = _Devices.FirstOrDefault(x => x.Name == SubDirAndName);
            return Ret;
        }
        public void Remove(object Item) {
            RemoveEx(Item, null);
        }
        /// <summary>
        /// Removal stops early when the definition refuses RemoveDriver or RemoveModule; the
        /// database and the list are then left unchanged. A definition flagged as both driver and
        /// module has its driver removed first. A device without a definition goes straight to the
        /// database step.
        /// </summary>
        public void RemoveEx(object Item, Module Module) {
            var Dev = Item as Device;
            if (Dev == null) return;
            DriverDB db = new DriverDB();
            db.Load();
            var def = Dev.DeviceDef;
            if (def != null) {
                if (def.DeviceType.HasFlag(DeviceDef.DeviceTypeEnum.Driver)) {
                    if (!def.RemoveDriver(Dev.DrvInstanceName, Module)) return;
                }
                if (def.DeviceType.HasFlag(DeviceDef.DeviceTypeEnum.Module)) {
                    if (!def.RemoveModule(Dev.DrvInstanceName)) return;
                }
            }
            db.DeleteHardware(Solution.Dir, Dev.DrvInstanceName, Properties.Resources.SOLUTIONBUILDER);
            db.Delete();
            Devices.Remove(Dev);
        }
        /// <summary>
        /// Saves only dirty devices and clears their flag afterwards. It always returns true.
        /// </summary>
        public bool Save() {
            var Res = true;
            foreach (var Dev in Devices) {
                if (!Dev.IsDirty) continue;
                Dev.Save();
                Dev.IsDirty = false;
            }
            return Res;
        }
        #endregion

        /// <summary>
        /// Each instance that has a CHARGER_TYPE becomes a Charger. A circuit count or device ID
        /// that cannot be parsed becomes 0, because TryParse writes 0 on failure.
        /// </summary>
        public List<Charger> GetCyclers() {
            Load();
            List<Charger> Res = new List<Charger>();
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    string type;
                    if (DrvFile.TryGetValue(name, "CHARGER_TYPE", out type) ){
                        var Cycler = new Charger { Name = name, Type = type };
                        if (DrvFile.TryGetValue(name, "CHARGER_CIRCUIT_COUNT", out type)) {
                            int.TryParse(type, out Cycler.NumCircuits);
                        }
                        if (DrvFile.TryGetValue(name, "DEVICE_ID", out type)) {
                            int.TryParse(type, out Cycler.DeviceID);
                        }
                        Res.Add(Cycler);
                    }
                }
            }
            return Res;
        }

        public List<CanNeo> GetCanNeos() {
            Load();
            List<CanNeo> Res = new List<CanNeo>();
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    // Requires '_' at index 7, so exactly one character sits between "CanNeo" and
                    // '_'. "CanNeo1_A" qualifies and "CanNeo12_A" does not.
                    if (name.StartsWith("CanNeo", StringComparison.InvariantCultureIgnoreCase)
                        && name.Length > 7 && name.Substring(7, 1) == "_") {
                        CanNeo Neo = new CanNeo();
                        Neo.Name = name;
                        string val;
                        if (DrvFile.TryGetValue(name, "ChannelDB", out val)) {
                            Neo.DBFile = val;
                        }
                        if (DrvFile.TryGetValue(name, "DEVICE_ID", out val)) {
                            // Convert.ToInt32 throws FormatException on a non-numeric DEVICE_ID,
                            // unlike the TryParse used for cyclers.
                            Neo.DeviceID = Convert.ToInt32(val);
                        }
                        Res.Add(Neo);
                    }
                }
            }
            return Res;
        }

        public List<Chamber> GetChambers() {
            Load();
            List<Chamber> Res = new List<Chamber>();
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    if (name.StartsWith("Chamber", StringComparison.InvariantCultureIgnoreCase)) {
                        Chamber Chamber = new Chamber();
                        Chamber.Name = name;
                        // Same pattern as the other queries: the name prefix is matched ignoring
                        // case, and type and ID are copied when present.
                        if (DrvFile.TryGetValue(name, "CHAMBER_TYPE", out var val)) {
                            Chamber.Type = val;
                        }
                        if (DrvFile.TryGetValue(name, "DEVICE_ID", out val)) {
                            Chamber.DeviceID = Convert.ToInt32(val);
                        }
                        Res.Add(Chamber);
                    }
                }
            }
            return Res;
        }

        public List<Chiller> GetChillers() {
            Load();
            List<Chiller> Res = new List<Chiller>();
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    if (name.StartsWith("Chiller", StringComparison.InvariantCultureIgnoreCase)) {
                        Chiller Chiller = new Chiller();
                        Chiller.Name = name;
                        if (DrvFile.TryGetValue(name, "CHILLER_TYPE", out var val)) {
                            Chiller.Type = val;
                        }
                        if (DrvFile.TryGetValue(name, "DEVICE_ID", out val)) {
                            Chiller.DeviceID = Convert.ToInt32(val);
                        }
                        Res.Add(Chiller);
                    }
                }
            }
            return Res;
        }

        /// <summary>
        /// Returns "" when the entry is not found. The break leaves only the inner loop, so if a
        /// later drv file holds the same instance name, that file is read again and its result is
        /// the one returned.
        /// </summary>
        public string GetDriveConfigEntry(string drvname, string fieldname) {
            Load();
            string val = "";
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    if (name == drvname) {
                        DrvFile.TryGetValue(name, fieldname, out val);
                        break;
                    }
                }
            }
            // MODULE_ID falls back to the value gathered from the modules' config.drv files.
            if (string.IsNullOrEmpty(val)
                && "MODULE_ID" == fieldname) {
                if (!_ModuleDrvInstanceNameToModuleID.TryGetValue(drvname, out val)) {
                    val = "";
                }
            }
            return val;
        }

        /// <summary>
        /// Reads _Devices directly without loading, and compares names ignoring case.
        /// </summary>
        public Device FindByDeviceName(string name) {
            foreach (var device in _Devices) {
                if (device != null && !string.IsNullOrEmpty(device.Name)
                    && device.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)) {
                    return device;
                }
            }
            return null;
        }


        public List<Camera> GetCameras() {
            Load();
            List<Camera> Res = new List<Camera>();
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    if (name.StartsWith("VideoCapture", StringComparison.InvariantCultureIgnoreCase)) {
                        Camera Camera = new Camera();
                        Camera.Name = name;
                        // Cameras take their load file from the "LOAD FILE" key.
                        if (DrvFile.TryGetValue(name, "LOAD FILE", out var val)) {
                            Camera.LoadFile = val;
                        }
                        if (DrvFile.TryGetValue(name, "DEVICE_ID", out val)) {
                            Camera.DeviceID = Convert.ToInt32(val);
                        }
                        Res.Add(Camera);
                    }
                }
            }
            return Res;
        }

        private bool IsLoaded => _Devices != null;

        /// <summary>
        /// Reads doc/module/prefix as the module ID. It also reads doc/module/name and takes the
        /// text after its first '.', so "Abc.Chamber" gives "Chamber". Any load or parse exception
        /// gives false. The ref values may already be partly set when it returns false.
        /// </summary>
        bool GetModuleIDAndDeviceName(string FilePath
            , ref string ModuleID
            , ref string DeviceName) {
            try {
                var Doc = new XmlDocument();
                Doc.Load(FilePath);
                var modNode = Doc.SelectSingleNode("doc/module");
                ModuleID = Xml.ReadChildElement(modNode, "prefix", "");
                var modName = Xml.ReadChildElement(modNode, "name", "");
                if (string.IsNullOrEmpty(ModuleID) ||
                    string.IsNullOrEmpty(modName)) return false;
                int ip = modName.IndexOf('.');
                if (ip < 0) return false;
                DeviceName = modName.Substring(ip + 1).Trim();
                return !string.IsNullOrEmpty(DeviceName);
            } catch (Exception) { }
            return false;
        }

        DeviceDef FindDeviceDefByName(string Name)
            => _DeviceDefs.FirstOrDefault(x => string.Compare(x.Name, Name, true) == 0);

        /// <summary>
        /// Returns the first instance, across all drv files, whose MODULE_ID equals the given ID
        /// ignoring case, or "" when there is none.
        /// </summary>
        string FindDrvInstanceNameByModuleID(string ModuleID) {
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    string val = null;
                    if (!DrvFile.TryGetValue(name, "MODULE_ID", out val))
                        continue;
                    if (string.Compare(val, ModuleID, true) == 0) return name;
                }
            }
            return "";
        }

        /// <summary>
        /// Builds a device for an entry already present on disk. A MODULE_ID from the drv files
        /// overrides the definition's ModuleID. The dirty flag is cleared last because nothing has
        /// been edited yet.
        /// </summary>
        void AddExistingDevice(string DrvInstanceName, DeviceDef def) {
            var Dev = new Device(this, DrvInstanceName, def);
            if (def != null) {
                Dev.DeviceClass = def.DeviceClass;
                Dev.DeviceType = def.DeviceType;
                Dev.ModuleID = def.ModuleID;
            } else if (DrvInstanceName == "eGateDrv") {
                Dev.DeviceClass = "eGateDrv";
                Dev.DeviceType = DeviceDef.DeviceTypeEnum.Driver;
                Dev.SetDisplayName("Controllers");
            }
            Dev.DeviceID = -1;
            var val = GetDriveConfigEntry(DrvInstanceName, "DEVICE_ID");
            if (!string.IsNullOrEmpty(val)) {
                try {
                    // A value that is not an integer leaves the ID at -1.
                    Dev.DeviceID = Convert.ToInt32(val);
                } catch (Exception) { Dev.DeviceID = -1; }
            }
            val = GetDriveConfigEntry(DrvInstanceName, "MODULE_ID");
            if (!string.IsNullOrEmpty(val)) {
                Dev.ModuleID = val;
            }
            Devices.Add(Dev);
            Dev.IsDirty = false;
        }

        /// <summary>
        /// Depends on Load having filled the known classes. The set ignores case, so "cycler"
        /// counts as known.
        /// </summary>
        public bool IsDeviceClassOther(string DeviceClass) {
            return !_KnownDeviceClasses.Contains(DeviceClass);
        }

        private bool Load() {
            if (IsLoaded)
                return true;
            
            // Any class outside this set is treated as "Other" by DeviceSelector.
            _KnownDeviceClasses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            _KnownDeviceClasses.Add("Cycler");
            _KnownDeviceClasses.Add("Chiller");
            _KnownDeviceClasses.Add("Chamber");
            _KnownDeviceClasses.Add("Camera");
            _KnownDeviceClasses.Add("CANDevice");

            _DeviceDefs = new List<DeviceDef>();
            // Scans recursively for definition files. Files that fail to load or are not valid are
            // dropped, so _DeviceDefs holds only valid definitions.
            var AllFiles = Solution.GetFiles(@"..\Installation\Devices", "*.xml", true);
            foreach (var s in AllFiles) {
                var def = new DeviceDef();
                if (!def.Load(s)) continue;
                if (!def.IsValid) continue;
                _DeviceDefs.Add(def);
            }

            // _Devices is assigned before any device is added. Nested Load calls from Devices,
            // GetDriveConfigEntry and FindByDriverPrefix therefore return at once instead of
            // starting over.
            _Devices = new BindingListEx<Device>();
            _DrvFiles
                = new Dictionary<string, DrvFile>(PathComparer.Default);
            // An instance name is added only by the first pass that recognises it, ignoring case,
            // even if it appears in several drv files.
            var addedNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            // This must run before the passes below, because AddExistingDevice uses the map
            // through GetDriveConfigEntry for MODULE_ID.
            var DrvModuleFiles = Solution.GetFiles("Modules", "config.drv");
            foreach (var s in DrvModuleFiles) {
                DrvFile DrvFile = new DrvFile();
                if (!DrvFile.Load(s)) continue;
                foreach (var name in DrvFile.DrvInstanceNames) {
                    string val = "";
                    if (DrvFile.TryGetValue(name, "MODULE_ID", out val) &&
                        !string.IsNullOrEmpty(val) && !_ModuleDrvInstanceNameToModuleID.ContainsKey(name))
                        _ModuleDrvInstanceNameToModuleID.Add(name, val);
                }
            }

            // Only drv files in the solution root are kept, keyed by relative path. The later
            // passes and the query methods use only these files.
            var DrvFiles = Solution.GetFiles("", "*config.drv", false);
            foreach (var s in DrvFiles) {
                var RelativePaz = Solution.GetRelativePath(s);

                var DrvFile = new DrvFile();
                if (!DrvFile.Load(s)) continue;

                _DrvFiles.Add(RelativePaz, DrvFile);
                foreach (var name in DrvFile.DrvInstanceNames) {
                    if (addedNames.Contains(name)) continue;
                    string val;
                    // First pass: the instance names its definition with DEVICE_DEF, written by
                    // SaveDeviceDef.
                    if (!DrvFile.TryGetValue(name, "DEVICE_DEF", out val)) continue;

                    var def = FindDeviceDefByName(val);
                    if (def == null) continue;
                    AddExistingDevice(name, def);
                    addedNames.Add(name);
                }
            }

            //must go through modules and find hardware that do not have any drivers
            DrvModuleFiles = Solution.GetFiles("Modules", "module.xml");
            // Second pass: each module.xml names a definition and a module ID. The ID leads back
            // to the instance whose MODULE_ID matches.
            foreach (var s in DrvModuleFiles) {
                string ModuleID = null;
                string DeviceName = null;
                if (!GetModuleIDAndDeviceName(s, ref ModuleID, ref DeviceName))
                    continue;
                var def = FindDeviceDefByName(DeviceName);
                if (def == null) continue;
                var name = FindDrvInstanceNameByModuleID(ModuleID);
                if (string.IsNullOrEmpty(name)) continue;
                if (addedNames.Contains(name)) continue;
                AddExistingDevice(name, def);
                addedNames.Add(name);
            }

            //not done yet, we still need deal with hardware without modules.
            foreach (var DrvFile in _DrvFiles.Values) {
                foreach (var name in DrvFile.DrvInstanceNames) {
                    if (addedNames.Contains(name)) continue;
                    // Third pass: "Chamber3" gives prefix "Chamber", which is matched against each
                    // definition's DriverPrefix ignoring case. Names with no matching definition
                    // get no device.
                    var pfx = Device.PrefixFromInstanceName(name);
                    var def = FindByDriverPrefix(pfx);
                    if (def != null) {
                        AddExistingDevice(name, def);
                        addedNames.Add(name);
                    }
                }
            }

            #region BRIRIBEX CrossRef
            if (Solution.IsBRIRIBEX) {
                // Groups devices by ModuleID, ignoring case. Devices without a module ID are left
                // out of grouping.
                var templateInstanceToDevice = new Dictionary<string, List<Device>>(StringComparer.OrdinalIgnoreCase);
                foreach (var device in _Devices) {
                    if (string.IsNullOrEmpty(device.ModuleID))
                        continue;
                    // Use the module ID for the cross-reference template instance name.
                    List<Device> devices = null;
                    if (!templateInstanceToDevice.TryGetValue(device.ModuleID, out devices)) {
                        devices = new List<Device>();
                        templateInstanceToDevice.Add(device.ModuleID, devices);
                    }
                    devices.Add(device);
                }
                foreach (var kvp in templateInstanceToDevice) {
                    // Multiple devices with the same template instance are in a conversion
                    // That means multiple drivers with the same module ID.
                    if (kvp.Value.Count < 2)
                        continue;
                    // Natural order makes "Drv2" sort before "Drv10", so the lowest-numbered
                    // instance becomes the parent. Children also remain in _Devices.
                    var ordered = OrderByNatural(kvp.Value, x => x.DrvInstanceName, StringComparer.OrdinalIgnoreCase);
                    Device parent = null;
                    foreach (var device in ordered) {
                        if (parent == null) {
                            parent = device;
                            continue;
                        }
                        device.Parent = parent;
                        parent.Children.Add(device);
                    }
                    if (parent != null) {
                        // Rebuilds the parent's name so it lists its children, for example "Def
                        // (Drv2,Drv10)".
                        parent.UpdateDisplayName();
                    }
                }
            }
            #endregion
            return true;
        }

        //natural_sorting
        public static IEnumerable<T> OrderByNatural<T>(List<T> items, Func<T, string> selector
            , StringComparer stringComparer = null) {
            // Pads every digit run to the length of the longest run found in any item, then sorts
            // the padded strings. For "Drv2" and "Drv10" the longest run has 2 digits, so the keys
            // are "Drv02" and "Drv10". With no digits anywhere, Max is null and no padding is
            // done. OrderBy is stable, so equal keys keep their input order.
            var regex = new Regex(@"\d+", RegexOptions.Compiled);
            int maxDigits = items
                .SelectMany(i => regex.Matches(selector(i)).Cast<Match>()
                    .Select(digitChunk => (int?)digitChunk.Value.Length)).Max() ?? 0;

            return items.OrderBy(
                    i => regex.Replace(selector(i),
                        match => match.Value.PadLeft(maxDigits, '0')), stringComparer ?? StringComparer.CurrentCulture);
        }

        /// <summary>
        /// Returns a new list on each call, so edits to it do not affect the collection.
        /// </summary>
        public BindingList<DeviceDef> SelectDeviceDefs(DeviceSelector DeviceSelector) {
            Load();
            var Res = _DeviceDefs.Where(x => x.IsValid && DeviceSelector.Match(x)).ToList();
            return new BindingList<DeviceDef>(Res);
        }

        DeviceDef FindByDriverPrefix(string DriverPrefix) {
            Load();
            // Returns the first definition whose DriverPrefix matches, ignoring case, or null.
            return _DeviceDefs.FirstOrDefault(x => string.Compare(DriverPrefix, x.DriverPrefix, true) == 0);
        }

        /// <summary>
        /// Rewrites the root config.drv. The line that starts with "name," and contains
        /// ",DEVICE_DEF," is replaced; if none exists, a line is appended. The line is written as
        /// "name,DEVICE_DEF,defName,0" so that the first load pass can find it. ToList reads the
        /// whole file before WriteAllLines reopens it. Any failure, such as a missing file, is
        /// ignored.
        /// </summary>
        private void SaveDeviceDef(string DrvInstanceName, DeviceDef def) {
            try {
                var CfgFilePath = Path.Combine(Solution.Dir, "config.drv");
                var Lines = File.ReadLines(CfgFilePath).ToList();
                var ToFind = DrvInstanceName + ",";
                int i;
                for (i = 0; i < Lines.Count; i++) {
                    var Line = Lines[i];
                    if (Line.StartsWith(ToFind) && Line.IndexOf(",DEVICE_DEF,") >= 0) break;
                }
                if (i >= Lines.Count) Lines.Add("");
                Lines[i] = $"{DrvInstanceName},DEVICE_DEF,{def.Name},0";

                File.WriteAllLines(CfgFilePath, Lines);
            } catch (Exception ) {
            }
        }

        Device AddDevice(DeviceDef def, int Instance, Module Module) {
            // Only a type equal to Driver alone calls AddDriver; any other type calls AddModule. A
            // null or empty result adds nothing and returns null.
            var names = def.DeviceType == DeviceDef.DeviceTypeEnum.Driver
                ? def.AddDriver(Instance, Module) : def.AddModule();
            if (names == null || names.Count() == 0) return null;

            Device Dev1 = null;
            foreach (var name in names) {
                SaveDeviceDef(name, def);
                var Dev = new Device(this, name, def);
                Dev.DeviceClass = def.DeviceClass;
                Dev.DeviceType = def.DeviceType;
                Dev.DeviceID = -1;
                // The scan stops at the first drv file holding a parseable DEVICE_ID; a
                // non-numeric value keeps -1 and moves on to the next file.
                foreach (var OneDrv in _DrvFiles.Values) {
                    string val = "";
                    if (OneDrv.TryGetValue(name, "DEVICE_ID", out val)) {
                        try {
                            Dev.DeviceID = Convert.ToInt32(val);
                            break;
                        } catch (Exception) {
                            Dev.DeviceID = -1;
                        }
                    }
                    if (OneDrv.TryGetValue(name, "MODULE_ID", out val)) {
                        Dev.ModuleID = val;
                    }
                }
                Devices.Add(Dev);
                // The first returned name becomes the device that is returned. Later names become
                // its children, which is the same layout Load builds in BRIRIBEX mode.
                if (Dev1 == null) {
                    Dev1 = Dev;
                } else {
                    Dev.Parent = Dev1;
                    Dev1.Children.Add(Dev);
                }
                DriverDB db = new DriverDB();
                db.Load();
                // The module's prefix is passed as the database's special value, or "" when there
                // is no module.
                var Special = Module == null ? "" : Module.prefix;
                var EnteredByComponent = true;
                db.AddUpdateDevice(Solution.Dir, name, Special, EnteredByComponent);
                db.UpdateDBFile(name);
                db.Delete();
            }
            return Dev1;
        }

    }

}

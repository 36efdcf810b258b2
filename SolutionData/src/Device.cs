/*
 * Models one device of a solution, plus a filter for device definitions. DeviceSelector decides
 * whether a DeviceDef belongs to a chosen device class or sub-folder. Device wraps one driver
 * instance name and its DeviceDef. Setting the name derives the driver prefix and rebuilds the
 * display name, which also lists any child instances. The OptionPage is built from the definition
 * file on first use and rebuilt by Reload; Save, UndoManager and Find all work through that page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using SolutionData;
using Console.Shared;

namespace SolutionData {
    /// <summary>
    /// Holds the filter used by DeviceCollection.SelectDeviceDefs to choose which device
    /// definitions to offer.
    /// </summary>
    public class DeviceSelector {
        public string DeviceClass = "";
        public string SubFolder = "";

        /// <summary>
        /// A non-empty DeviceClass takes precedence, and SubFolder is then ignored. "All" matches
        /// every definition, and "Other" matches any class outside DeviceCollection's known set.
        /// Otherwise the class must be equal, ignoring case. With neither field set, nothing
        /// matches.
        /// </summary>
        public bool Match(DeviceDef def) {
            if (def == null) return false;
            if (!string.IsNullOrEmpty(DeviceClass)) {
                if (string.Compare(Device.DEVICECLASS_ALL, DeviceClass, true) == 0) {
                    return true;
                }
                if (string.Compare(Device.DEVICECLASS_OTHER, DeviceClass, true) == 0
                    && Solution.Devices.IsDeviceClassOther(def.DeviceClass)) {
                    return true;
                }

                return string.Compare(def.DeviceClass, DeviceClass, true) == 0;
            }

            // SubFolder must occur in FilePath after its first character, ignoring case.
            return !string.IsNullOrEmpty(SubFolder) && def.FilePath.IndexOf(SubFolder, StringComparison.OrdinalIgnoreCase) > 0;
        }
    }

    /// <summary>
    /// Runtime view of one configured driver or module instance. In BRIRIBEX mode the first
    /// instance of a group is the Parent, and the others are listed in its Children.
    /// </summary>
    public class Device : SolutionItem {
        private DeviceDef _DeviceDef;

        private int _DeviceID = -1;
        string _DrvInstanceName;
        string _DriverPrefix;
        public string DeviceClass;
        public string _DisplayName;
        private DeviceDef.DeviceTypeEnum _DeviceType;
        private string _ModuleID;
        private OptionPage _Page;
        /// <summary>
        /// Filled by the collection's load or by AddDevice. UpdateDisplayName and Reload read it,
        /// so attach children before calling them.
        /// </summary>
        public List<Device> Children = new List<Device>();

        public Device(DeviceCollection Collection, string DrvInstanceName, DeviceDef def) {
            _DeviceDef = def;
            this.Collection = Collection;
            // Assigning through the property also sets the driver prefix and the display name. A
            // name that is only whitespace ends up empty and is rejected.
            this.DrvInstanceName = DrvInstanceName.Trim();
            if (string.IsNullOrEmpty(this.DrvInstanceName)) throw new ArgumentException();
        }

        public DeviceDef DeviceDef => _DeviceDef;

        #region SolutionItem

        public override UndoManager UndoManager {
            // Stays null until a page has been loaded, so callers must check before clearing or
            // undoing.
            get { return _Page == null ? null : _Page.UndoManager; }
        }

        #endregion

        /// <summary>
        /// Writes only through a page that is already loaded and never forces a load. It always
        /// reports success.
        /// </summary>
        public bool Save() {
            if (_Page != null) _Page.Save();
            return true;
        }

        /// <summary>
        /// Outside BRIRIBEX mode, "CAN_XC16" is its own prefix. Names like "CanNeo12_A" have their
        /// digits replaced by '#', giving "CanNeo#_A", provided at least one character follows the
        /// '_'. Otherwise trailing digits are removed, so "Chamber3" gives "Chamber" and an
        /// all-digit name gives "".
        /// </summary>
        public static string PrefixFromInstanceName(string DrvInstanceName) {
            string DriverPrefix;
            if (!Solution.IsBRIRIBEX) {
                if (string.Compare("CAN_XC16", DrvInstanceName, true) == 0)
                    return DrvInstanceName;
                if (DrvInstanceName.StartsWith("CanNeo", StringComparison.OrdinalIgnoreCase)) {
                    // Scanning starts just after the six letters of "CanNeo".
                    int i1 = 6;
                    for (; i1 < DrvInstanceName.Length && Char.IsDigit(DrvInstanceName[i1]); i1++) {
                    }
                    if (i1 < DrvInstanceName.Length - 1 && '_' == DrvInstanceName[i1]) {
                        // Every digit run between "CanNeo" and '_' becomes one '#'. "CanNeo12" has
                        // no '_', so it falls through to the trailing-digit rule and gives
                        // "CanNeo".
                        DriverPrefix = DrvInstanceName.Substring(0, 6) + "#" + DrvInstanceName.Substring(i1);
                        return DriverPrefix;
                    }
                }
            }

            //chop off the digits from the end of name to get DriverPrefix
            int i = DrvInstanceName.Length - 1;
            // Walks back over trailing digits only; digits inside the name are kept.
            for (; i >= 0 && Char.IsDigit(DrvInstanceName[i]); i--) {
            }

            if (i >= 0) DriverPrefix = DrvInstanceName.Substring(0, i + 1);
            else DriverPrefix = "";
            return DriverPrefix;
        }

        public string DrvInstanceName {
            get { return _DrvInstanceName; }
            // Name's setter also routes here, so a rename recomputes the prefix and the display
            // name together.
            set {
                _DrvInstanceName = value;
                _DriverPrefix = PrefixFromInstanceName(_DrvInstanceName);
                UpdateDisplayName();
            }
        }

        /// <summary>
        /// Builds "DefName (Main,Child1,Child2)", using "???" when there is no definition. The
        /// collection calls it again on the parent after grouping, so child names appear there.
        /// </summary>
        public void UpdateDisplayName() {
            var DeviceDef = this.DeviceDef;
            var DeviceDefName = DeviceDef == null ? "???" : DeviceDef.DisplayName;
            var instNames = DrvInstanceName;
            if (Children != null) {
                foreach (var childDevice in Children) {
                    instNames += "," + childDevice.DrvInstanceName;
                }
            }

            _DisplayName = $"{DeviceDefName} ({instNames})";
        }

        public string DriverPrefix => _DriverPrefix;

        #region SolutionItem (override)
        override public string Name {
            get { return DrvInstanceName; }
            set { DrvInstanceName = value; }
        }

        override public string DisplayName => _DisplayName;

        /// <summary>
        /// The value set here lasts only until the next UpdateDisplayName, which any rename
        /// triggers.
        /// </summary>
        public void SetDisplayName(string name) {
            _DisplayName = name;
        }
        #endregion

        public int DeviceID {
            get { return _DeviceID; }
            set { _DeviceID = value; }
        }

        public DeviceDef.DeviceTypeEnum DeviceType {
            get { return _DeviceType; }
            set { _DeviceType = value; }
        }

        public string ModuleID {
            get { return _ModuleID; }
            set { _ModuleID = value; }
        }

        /// <summary>
        /// These class names are compared ignoring case in DeviceSelector.Match.
        /// </summary>
        public static string DEVICECLASS_ALL { get { return "All"; } }
        public static string DEVICECLASS_OTHER { get { return "Other"; } }

        [DefaultValue((string)null)]
        public Device Parent { get; set; } = null;

        #region Page
        /// <summary>
        /// Loads the page on first access. When DeviceDef is null the page stays null, and every
        /// access calls Reload again.
        /// </summary>
        public OptionPage OptionPage {
            get {
                if (_Page == null) Reload();
                return _Page;
            }
        }
        #endregion

        #region SolutionItem overrides
        /// <summary>
        /// Builds a new page each time, so unsaved edits in the old page are dropped. The page gets
        /// this instance name followed by each child's name, then loads the definition file. Undo
        /// history is cleared because it referred to the old page. The result is always OK.
        /// </summary>
        public override ReloadResult Reload() {
            var Collection = this.Collection;
            var def = DeviceDef;
            if (def != null) {
                _Page = new OptionPage();
                var DrvInstanceNames = new List<string>();
                DrvInstanceNames.Add(this.DrvInstanceName);
                foreach (var childDevice in this.Children) {
                    DrvInstanceNames.Add(childDevice.DrvInstanceName);
                }
                _Page.DrvInstanceNames = DrvInstanceNames;
                _Page.Collection = Collection;
                _Page.Load(def.FilePath);
            } else {
                _Page = null;
            }
            if (UndoManager != null) UndoManager.Clear();
            return ReloadResult.OK;
        }

        /// <summary>
        /// Reading OptionPage here may load the page. Each row is checked against every search
        /// text.
        /// </summary>
        public override void Find(FindParams Params, List<FindItem> Found) {
            var page = OptionPage;
            if (page == null) return;
            foreach (var opt in page.Rows) {
                foreach (var txt in Params.SearchText) {
                    var Cols = FindHelper.FindChanInLine(opt.Value, txt, Params.FindType);
                    if (Cols == null || Cols.Count <= 0) continue;
                    // When replacing, the row value is rewritten in place and ReplaceCount grows
                    // by the number of matches. Otherwise one item is added per matching text, so
                    // a row that matches two texts is listed twice.
                    if (Params.IsReplacing) {
                        int Done = 0;
                        var Value = opt.Value;
                        FindHelper.ReplaceChanInLine(ref Value, txt, Params.ReplaceText, Cols, ref Done);
                        opt.Value = Value;
                        Params.ReplaceCount += Cols.Count;
                    } else {
                        Found.Add(new DeviceFindItem(this, opt));
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A search hit pointing at one option row of a device.
    /// </summary>
    public class DeviceFindItem : FindItem {
        public Option opt;

        public Device Device {
            get { return Item as Device; }
        }

        public DeviceFindItem(Device Item, Option opt) {
            this.Item = Item;
            this.opt = opt;
            Text = opt.Value;
            // Uses the option's label, or its name when the label is empty.
            Description = string.Format(SolutionData.Resources.DEVICE_FIND,
                Item.DisplayName,
                string.IsNullOrEmpty(opt.Label) ? opt.Name : opt.Label);
        }
    }

}

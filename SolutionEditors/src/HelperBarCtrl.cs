/*
 * A user control that shows a dropdown of categories and a list of names (channels, commands,
 * functions, parameters, mailslot messages or a device's channels), and lets the user drag a
 * listed name out as text. The mode passed to the constructor picks the setup: script mode adds
 * device and module names to the designer's categories, while dynamic-calc mode replaces them with
 * two entries of its own. Each change of selection runs cbSelect_SelectedIndexChanged, which
 * refills lbChannels from RDB channel names, the command list file, solution parameters or the
 * formula functions file. Channel lists are cached in instance fields, and the function list is
 * cached in a static field shared by every instance. A drag started on a row passes that row's
 * text to DoDragDrop, under a custom format name in dynamic-calc mode.
 */
namespace SolutionEditors {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Console.Shared;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using SolutionData;

    public class HelperBarCtrl : UserControl {
        /// <summary>
        /// Watches lbChannels for drag gestures; its BeginPoint is used to find the row under the
        /// cursor when a drag starts.
        /// </summary>
        private DragHelper _Drag;
        /// <summary>
        /// Holds the constructor's mode; any value other than the two constants skips both setup
        /// methods and drags plain text.
        /// </summary>
        private int _Mode;

        private IContainer components;
        private ComboBoxEdit cbSubType;
        private ComboBoxEdit cbSelect;
        private ListBoxControl lbChannels;

        // This is a list of all of the channels types that can be selected when
        // creating dynamic calc channels
        private static List<string> _DynamicCalcChanTypes = new List<string> { "Virtual Output", "Analog Output",
            "Analog Input", "Digital Output", "PWM Output" };

        // This is the all the VCL functions that are available to be used by dynamic calc channels.
        private static List<string> _DynamicCalcVCLFuncs = null;

        /// <summary>
        /// Cache filled once by GetDynamicCalcChannels; a non-empty list counts as loaded, so an
        /// empty result is queried again on the next call.
        /// </summary>
        private List<string> _DynamicCalcChans = new List<string>();
        /// <summary>
        /// Cache of every RDB channel name; it is reloaded whenever it is empty.
        /// </summary>
        private List<string> _AllChans = new List<string>();

        /// <summary>
        /// Values for the constructor's mode argument, compared with _Mode to choose the setup and
        /// the drag format.
        /// </summary>
        public static int HELPERBAR_SCRIPT = 0;
        public static int HELPERBAR_DYNAMIC_CALC = 1;

        public HelperBarCtrl() : this(HELPERBAR_SCRIPT) { }

        /// <summary>
        /// InitializeComponent must run first because both setup methods use the controls, and it
        /// also wires cbSelect_SelectedIndexChanged, so setting SelectedIndex during setup already
        /// fills the list.
        /// </summary>
        public HelperBarCtrl(int mode) {
            this.InitializeComponent();
            _Mode = mode;

            if (_Mode == HELPERBAR_SCRIPT) {
                this.SetupHelperBarForScripts();
            } else if (_Mode == HELPERBAR_DYNAMIC_CALC) {
                // Filled before setup because setting SelectedIndex to "Dynamic Calc Channels"
                // copies this cache straight into the list.
                this.GetDynamicCalcChannels();
                this.SetupHelpBarForDynamicCalc();
            }

            // Attached after setup so the script setup's cbSubType.SelectedIndex = 0 does not read
            // mailslot messages before the section is chosen.
            this.cbSubType.SelectedIndexChanged += new EventHandler(cbSubType_SelectedIndexChanged);

            // Setup drag helper to know how to process drag and drop operations on tree rows
            _Drag = new DragHelper(lbChannels);
            _Drag.BeginDrag += new CancelEventHandler(this.Channels_BeginDrag);

            cbSelect.VisibleChanged += new EventHandler(this.CbSelect_VisibleChanged);
        }

        /// <summary>
        /// Reloads the list each time the dropdown becomes visible, but only for the two channel
        /// categories; all other selections keep their current items. Both loaders return cached
        /// data when present, so RDB is queried only on first use.
        /// </summary>
        private void CbSelect_VisibleChanged(object sender, EventArgs e) {
            if (!cbSelect.Visible) {
                return;
            }

            if (cbSelect.Text == "All Channels") {
                this.lbChannels.Items.Clear();
                if (_AllChans.Count == 0) {
                    this.GetAllChannelsInNaturalOrder();
                }
                this.lbChannels.Items.AddRange(_AllChans.ToArray());
            } else if (cbSelect.Text == "Dynamic Calc Channels") {
                this.GetDynamicCalcChannels();
                this.lbChannels.Items.Clear();
                this.lbChannels.Items.AddRange(_DynamicCalcChans.ToArray());
            }
        }

        /// <summary>
        /// Setting SelectedIndex to 0 selects "All Channels" from the designer items and fills the
        /// list through the change handler.
        /// </summary>
        private void SetupHelperBarForScripts() {
            this.cbSelect.SelectedIndex = 0;

            // Populate the dropdown with the "devices" and device modules in the project
            #region Get devices and device modules
            foreach (var device in SolutionData.Solution.Devices.Devices) {
                // All devices have a name
                var devName = device.Name;
                // A device is listed if it is virtual or a module, or if its driver prefix is
                // "EtherCAT_" or "eGateDrv", compared without regard to case.
                if (device.DeviceType == (SolutionData.DeviceDef.DeviceTypeEnum.DEVICE_VIRTUAL_TYPE) ||
                   device.DeviceType == (SolutionData.DeviceDef.DeviceTypeEnum.DEVICE_MODULE_TYPE) ||
                   (!string.IsNullOrEmpty(device.DriverPrefix) &&
                   (device.DriverPrefix.Equals("EtherCAT_",
                                               StringComparison.InvariantCultureIgnoreCase) ||
                    device.DriverPrefix.Equals("eGateDrv",
                                               StringComparison.InvariantCultureIgnoreCase)))) {
                    // Devices of class "cycler" are left out, again ignoring case; a missing class
                    // does not exclude a device.
                    if (string.IsNullOrEmpty(device.DeviceClass) ||
                        !device.DeviceClass.Equals("cycler",
                                                   StringComparison.InvariantCultureIgnoreCase)) {
                        // The Contains check keeps a single entry when devices or modules share a
                        // name.
                        if (!this.cbSelect.Properties.Items.Contains(devName)) {
                            this.cbSelect.Properties.Items.Add(devName);
                        }
                    }
                }
            }

            List<string> moduleClasses = new List<string>();
            List<string> moduleNames = new List<string>();

            // Any failure while reading modules is swallowed, so the dropdown keeps the device
            // entries added above.
            try {
                Modules.GetDeviceModules(ref moduleClasses, ref moduleNames);

                for (int i = 0; i < moduleNames.Count; i++) {
                    var modName = moduleNames[i];
                    if (!this.cbSelect.Properties.Items.Contains(modName)) {
                        this.cbSelect.Properties.Items.Add(modName);
                    }
                }
            } catch (Exception) {
            }
            #endregion

            // Add in Channels, commands and other mailslots
            this.cbSubType.Properties.Items.Add("Softpanel");
            this.cbSubType.Properties.Items.Add("FileServices");
            this.cbSubType.Properties.Items.Add("iView");
            this.cbSubType.Properties.Items.Add("ScheduleViewer");
            this.cbSubType.Properties.Items.Add("Data_Engine");
            // The sub type stays hidden until "Mailslot Messages" is chosen, and the list moves up
            // to take its place.
            this.cbSubType.SelectedIndex = 0;
            this.cbSubType.Visible = false;
            this.lbChannels.Top = cbSubType.Top;
        }

        // Because dynamic calc channels has a list of calculations (functions) so we need to setup an list
        private void SetupHelpBarForDynamicCalc() {
            // Clearing removes the designer's script categories; the following SelectedIndex = 0
            // picks "Dynamic Calc Channels" and fires the change handler.
            this.cbSelect.Properties.Items.Clear();
            this.cbSelect.Properties.Items.Add("Dynamic Calc Channels");
            this.cbSelect.Properties.Items.Add("Dynamic Calc Functions");
            this.cbSubType.Visible = false;
            this.lbChannels.Top = cbSubType.Top;
            cbSelect.SelectedIndex = 0;
        }

        private void Channels_BeginDrag(object sender, CancelEventArgs e) {
            // Get the node at the drag point
            var idx = lbChannels.IndexFromPoint(_Drag.BeginPoint);
            // A drag that starts below the last row or outside any row is cancelled.
            if (idx < 0) {
                e.Cancel = true;
                return;
            }

            var data = new DataObject();

            var format = System.Windows.Forms.DataFormats.Text;

            // In dynamic-calc mode the format follows the selection: "Dynamic Calc Channels"
            // contains "Channel" and gives "Channels", while "Dynamic Calc Functions" gives
            // "Functions". Drop targets must request the same format name.
            if (_Mode == HELPERBAR_DYNAMIC_CALC) {
                if (cbSelect.Text.IndexOf("Channel") == -1) {
                    format = "Functions";
                } else {
                    format = "Channels";
                }
            }

            // The payload is the row's text, offered as a copy.
            data.SetData(format, lbChannels.Items[idx].ToString());
            lbChannels.DoDragDrop(data, DragDropEffects.Copy);
        }

        /// <summary>
        /// Loads names into the static list, so the file is read once for all instances. Each line
        /// is trimmed, and empty lines or lines starting with '*' are skipped; the name is the text
        /// before the first tab, so "sin&lt;tab&gt;description" yields "sin", and lines without a
        /// tab are dropped.
        /// </summary>
        private void GetDynamicCalcVCLFunctionNames() {
            string filePath = Path.Combine(INI.Read(null, "$SYSTEMDIR", ""), "FormulaFunctions.txt");
            if (!File.Exists(filePath)) {
                // Put in the core VCL functions in here in case we have 'older inis' or just can't
                // find the file.
                _DynamicCalcVCLFuncs = new List<string> { "atan", "cos", "exp", "log", "log10", "sin", "tan", "abs",
                    "boxcar", "dvdt", "inrange", "inv", "max", "min", "mod", "pct2value", "round", "sepdec",
                    "sepint", "stddev", "tc_j", "tc_k", "tc_s", "tc_t", "trunc", "value2pct"};
            } else {
                _DynamicCalcVCLFuncs = new List<string>();
                var sr = new StreamReader(filePath);
                while (!sr.EndOfStream) {
                    var line = sr.ReadLine().Trim();
                    if (line.Length < 1 || line.Substring(0, 1) == "*") {
                        continue;
                    }

                    var idx = line.IndexOf("\t");
                    if (idx != -1) {
                        _DynamicCalcVCLFuncs.Add(line.Substring(0, idx));
                    }
                }

                sr.Close();

                // Only names read from the file are sorted, ignoring case; the fallback list keeps
                // its written order.
                _DynamicCalcVCLFuncs.Sort(StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Each selection first hides the sub type and moves the list up, and only "Mailslot
        /// Messages" shows them again. Branches that do not set SortOrder keep the sort order left
        /// by the previous selection.
        /// </summary>
        private void cbSelect_SelectedIndexChanged(object sender, EventArgs e) {
            this.cbSubType.Visible = false;
            this.lbChannels.Top = cbSubType.Top;

            string selection = cbSelect.SelectedItem as string;

            // Only the Commands and Functions branches fill this list.
            List<string> lst = new List<string>();

            switch (selection) {
            case "All Channels":
                // No sorting here, so the natural order from GetAllChannelsInNaturalOrder is kept.
                this.lbChannels.SortOrder = SortOrder.None;
                this.lbChannels.Items.Clear();
                if (_AllChans.Count == 0) {
                    this.GetAllChannelsInNaturalOrder();
                }
                this.lbChannels.Items.AddRange(_AllChans.ToArray());
                break;
            case "Commands":
                // Takes the lines between the "$COMMANDS" header and "$END-COMMANDS" in the
                // command list file.
                ReadCommandList(ref lst, "$COMMANDS", "$END-COMMANDS");
                this.lbChannels.SortOrder = SortOrder.None;
                this.lbChannels.Items.Clear();
                this.lbChannels.Items.AddRange(lst.ToArray());
                break;
            case "Functions":
                ReadCommandList(ref lst, "$FUNCTIONS", "$END-FUNCTIONS");
                this.lbChannels.SortOrder = SortOrder.None;
                this.lbChannels.Items.Clear();
                this.lbChannels.Items.AddRange(lst.ToArray());
                break;
            case "Circuit Parameters":
                // Uses the channel names of the solution's parameter rows, in the default string
                // order.
                var parameters = SolutionData.Solution.Parameters.Rows
                                            .Select((x, y) => x.ChannelName)
                                            .OrderBy(s => s).ToArray();
                this.lbChannels.Items.Clear();
                this.lbChannels.Items.AddRange(parameters);
                break;
            case "Mailslot Messages":
                this.cbSubType.Visible = true;
                FillMailslotMessages();
                // The list starts 5 pixels below the visible sub type dropdown.
                this.lbChannels.Top = cbSubType.Bottom + 5;
                break;
            case "Dynamic Calc Channels":
                this.lbChannels.Items.Clear();
                this.lbChannels.Items.AddRange(_DynamicCalcChans.ToArray());
                break;
            case "Dynamic Calc Functions":
                // Loaded on first use; later selections reuse the static list.
                if (_DynamicCalcVCLFuncs == null) {
                    this.GetDynamicCalcVCLFunctionNames();
                }
                this.lbChannels.Items.Clear();
                this.lbChannels.Items.AddRange(_DynamicCalcVCLFuncs.ToArray());
                break;
            // Any other text is taken as a device or module name from SetupHelperBarForScripts,
            // and its channels are found in one of three ways.
            default:
                // If selection make sure sort order is set to ascending
                this.lbChannels.SortOrder = SortOrder.Ascending;
                this.lbChannels.Items.Clear();
                #region Filter for channels
                //Filter out all of the channels that should be displayed based on the selection
                //in the drop-down.
                var devInfo = SolutionData.Solution.Devices.FindByDeviceName(selection);
                // No device has this name, so it is treated as a device module, and channels whose
                // names contain its module class are listed, ignoring case. For example, a class
                // "Mod1" matches "xMOD1_Temp". An empty class lists nothing.
                if (devInfo == null) {
                    // There is no device info for the selection so this could be a device module so
                    // we need to find it's module id and then we can filter the channels by it.
                    string moduleID = GetModuleID(selection);
                    if (!string.IsNullOrWhiteSpace(moduleID)) {
                        var moduleIDLower = moduleID.ToLower();
                        foreach (var channel in RDB.ChannelNames) {
                            var chanLower = channel.ToLower();
                            if (chanLower.Contains(moduleIDLower)) {
                                this.lbChannels.Items.Add(channel);
                            }
                        }
                    }
                } else if (devInfo.DeviceType != DeviceDef.DeviceTypeEnum.DEVICE_VIRTUAL_TYPE
                          && devInfo.DeviceID > 0) {
                    // This a standard device (i.e. not virtual) and has a device id so we can find
                    // it's channels by matching Device ID
                    foreach (var channel in RDB.ChannelNames) {
                        float deviceID = -1;
                        // A return of 0 means the read succeeded; channels whose read fails are
                        // skipped.
                        if (RDB.RDBGetHandleRead(channel, "Hardware Configuration", ref deviceID) == 0) {
                            // The value is read as a float, so it is compared within 0.01: ID 3
                            // matches 3.0 but not 3.5.
                            if (Math.Abs(deviceID - devInfo.DeviceID) < 0.01) {
                                this.lbChannels.Items.Add(channel);
                            }
                        }
                    }
                } else if (devInfo.DeviceType == DeviceDef.DeviceTypeEnum.DEVICE_VIRTUAL_TYPE) {
                    // This is a virtual device so we need to find it's channels by matching on it's ModuleID
                    string moduleID = devInfo.ModuleID.ToLower();
                    var chanNames = RDB.ChannelNames;
                    foreach (var chan in chanNames) {
                        if (chan.ToLower().Contains(moduleID)) {
                            this.lbChannels.Items.Add(chan);
                        }
                    }
                }
                #endregion
                break;
            }
        }

        // Read in the command text files
        private static void ReadCommandList(ref List<string> lst, string strBeginKeyword, string strEndKeyword) {
            // Read in the command list file
            string strFile = INI.Read("Dummy", "$SYSTEMDIR\\CmdList.cfg", "");
            try {
                bool bFound = false;
                using (StreamReader cmdList = new StreamReader(strFile, System.Text.Encoding.Default)) {
                    while (!cmdList.EndOfStream) {
                        string strLine = cmdList.ReadLine();

                        // Populate the command list window if we've found the command header.
                        if (strLine.StartsWith(strBeginKeyword)) {
                            bFound = true;
                        } else if (bFound && strLine.StartsWith(strEndKeyword)) {
                            bFound = false;
                            break;
                        } else if (bFound) {
                            lst.Add(strLine);
                        }
                    }
                }
            } catch (FileNotFoundException) {
                // do nothing we'll just have an empty list
            }
        }

        // Mailslots are defined in file and must start with $MAILSLOT and end
        // with $END-MAILSLOT.
        private void FillMailslotMessages() {
            this.lbChannels.SortOrder = SortOrder.Ascending;
            this.lbChannels.Items.Clear();
            var lst = new List<string>();
            ReadCommandList(ref lst, "$MAILSLOT " + this.cbSubType.Text, "$END-MAILSLOT");
            this.lbChannels.Items.AddRange(lst.ToArray());
        }

        // Get the Module ID (Module Class) for the device module name
        private string GetModuleID(string moduleName) {
            List<string> moduleClasses = new List<string>();
            List<string> moduleNames = new List<string>();
            string moduleID = "";
            try {
                Modules.GetDeviceModules(ref moduleClasses, ref moduleNames);
                for (int i = 0; i < moduleNames.Count; i++) {
                    if (moduleNames[i] == moduleName && i < moduleClasses.Count) {
                        moduleID = moduleClasses[i];
                        break;
                    }
                }
            } catch (Exception) {
            }
            return moduleID;
        }

        private void cbSubType_SelectedIndexChanged(object sender, EventArgs e) {
            // Changing the sub type reloads the messages for the new section.
            this.FillMailslotMessages();
        }

        /// <summary>
        /// Keeps channels whose "Channel Type" value, mapped to a name by RDB.GetChanType, is one
        /// of _DynamicCalcChanTypes. Channels whose type cannot be read are skipped.
        /// </summary>
        private void GetDynamicCalcChannels() {
            if (_DynamicCalcChans.Count > 0) {
                return;
            }

            var chanNames = RDB.ChannelNames;
            foreach (var chanName in chanNames) {
                short chanType = 0;
                if (RDB.RDBGetHandleRead(chanName, "Channel Type", ref chanType) == 0) {
                    var strChanType = RDB.GetChanType(chanType);
                    if (_DynamicCalcChanTypes.Contains(strChanType)) {
                        _DynamicCalcChans.Add(chanName);
                    }
                }
            }

            _DynamicCalcChans.Sort(new Comparison<string>(SortHelper.CompareNatural));
        }

        private void GetAllChannelsInNaturalOrder() {
            // Replaces the cache with a new list of all RDB channel names rather than appending to
            // it.
            _AllChans = RDB.ChannelNames.ToList();
            _AllChans.Sort(new Comparison<string>(SortHelper.CompareNatural));
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: cbSelect sits at y=2, cbSubType at y=29 and the list at y=55. The setup
        /// code moves the list up to cbSubType.Top while the sub type is hidden. Text editing is
        /// disabled on both dropdowns, so their text is always one of their items, which the switch
        /// and the drag format rely on.
        /// </summary>
        private void InitializeComponent() {
            this.cbSubType = new ComboBoxEdit();
            this.cbSelect = new ComboBoxEdit();
            this.lbChannels = new ListBoxControl();
            ((ISupportInitialize)this.cbSubType.Properties).BeginInit();
            ((ISupportInitialize)this.cbSelect.Properties).BeginInit();
            ((ISupportInitialize)this.lbChannels).BeginInit();
            this.SuspendLayout();
            //
            // cbSubType
            //
            this.cbSubType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbSubType.Location = new Point(14, 29);
            this.cbSubType.Name = "cbSubType";
            this.cbSubType.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.cbSubType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbSubType.Size = new Size(197, 20);
            this.cbSubType.TabIndex = 6;
            //
            // cbSelect
            //
            this.cbSelect.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbSelect.Location = new Point(14, 2);
            this.cbSelect.Name = "cbSelect";
            this.cbSelect.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.cbSelect.Properties.Items.AddRange(new object[] {
                "All Channels",
                "Commands",
                "Functions",
                "Circuit Parameters",
                "Mailslot Messages"});
            this.cbSelect.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbSelect.Size = new Size(197, 20);
            this.cbSelect.TabIndex = 5;
            this.cbSelect.SelectedIndexChanged += new EventHandler(this.cbSelect_SelectedIndexChanged);
            //
            // lbChannels
            //
            this.lbChannels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbChannels.Appearance.Font = new Font("Segoe UI Semibold", 9.75F);
            this.lbChannels.Appearance.ForeColor = Color.Black;
            this.lbChannels.Appearance.Options.UseFont = true;
            this.lbChannels.Appearance.Options.UseForeColor = true;
            this.lbChannels.Location = new Point(13, 55);
            this.lbChannels.Name = "lbChannels";
            this.lbChannels.Size = new Size(198, 204);
            this.lbChannels.TabIndex = 4;
            //
            // HelperBarCtrl
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cbSubType);
            this.Controls.Add(this.cbSelect);
            this.Controls.Add(this.lbChannels);
            this.Name = "HelperBarCtrl";
            this.Size = new Size(225, 264);
            ((ISupportInitialize)this.cbSubType.Properties).EndInit();
            ((ISupportInitialize)this.cbSelect.Properties).EndInit();
            ((ISupportInitialize)this.lbChannels).EndInit();
            this.ResumeLayout(false);
        }
    }
}

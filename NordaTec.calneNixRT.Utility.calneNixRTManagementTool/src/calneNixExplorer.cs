/*
 * Shows a remote target, reached through an App object and a target index, as a tree in a
 * fixed-size dialog. The tree holds an RT root with Logs, Programs and Network children, and a
 * SystemDir root that lists local solution folders. Init must run before use: it stores the App,
 * builds the nodes and enables the tree. AfterSelect decides what the Copy group and property grid
 * do for the chosen node. Context-menu handlers run shell commands on the target through
 * App.RunCmd, passing arguments through SafeArg. A one-second timer refreshes the program list or
 * the selected interface, and handlers that open dialogs or run commands pause it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NordaTec.calneNixRT.Utility.calneNixRTManagementTool.Properties;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic; 
using System.Linq;
using NordaTec.AD_XPRTS;
using NordaTec.AD_XPRTS.Utility;
using NordaTec.VELBELIA.Utility;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{

    public class calneNixExplorer : Form
    {
        /// <summary>
        /// Managed layout of the structure filled by SHGetFileInfo. Marshal.SizeOf of this struct
        /// is passed as the buffer size, so the field order and the fixed string lengths of 260 and
        /// 80 characters must stay as they are.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        /// <summary>
        /// Entry for cmbDrives: the combo box shows Text through ToString, and btnSave_Click passes
        /// Value to CopyToUsbDrive as the drive identifier.
        /// </summary>
        public class ComboboxItem
        {
            public string Text { get; set; }
            public string Value { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Stays null until Init runs, and every target call goes through it.
        /// </summary>
        App m_App = null;
        /// <summary>
        /// Passed with every App call, so all reads and commands go to one target.
        /// </summary>
        int m_TargetIdx;
        /// <summary>
        /// One-way switch: the first tick that finds an RDBSERV process sets it to false, so
        /// DisableNetworkSettings runs at most once.
        /// </summary>
        bool m_bNetworkSettingsEnabled = true;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        /// <summary>
        /// Flag values for the uFlags argument of SHGetFileInfo; ICON combined with SMALLICON
        /// returns a small icon handle in hIcon.
        /// </summary>
        const UInt32 SHGFI_ICON = 0x100;
        const UInt32 SHGFI_SMALLICON = 0x000000001;
        const UInt32 SHGFI_LARGEICON = 0x000000000;
        const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;

        /// <summary>
        /// Both are created only in Init and only when $SYSTEMDIR is non-empty; otherwise they stay
        /// null, and the tick handler checks m_Network for null.
        /// </summary>
        TreeNode m_Network;
        TreeNode m_Programs;

        private System.ComponentModel.IContainer components = null;
        private TreeView tvExplorer;
        private GroupBox grpCopy;
        private ComboBox cmbDrives;
        private Button btnSave;
        private PropertyGrid pgDetails;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsslStatus;
        private Timer tmrUpdate;

        /// <summary>
        /// Object shown in pgDetails for the selected interface. Category groups its rows, and
        /// Active is hidden from the grid by Browsable(false). UpdateEthernetProps fills the
        /// settings fields and UpdateEthernetStats fills the packet counters.
        /// </summary>
        public class EthernetProps
        {
            [System.ComponentModel.Category("Settings")]
            public string Device { get; set; }
            [System.ComponentModel.Category("Settings")]
            public string IP { get; set; }
            [System.ComponentModel.Browsable(false)]
            public string Active { get; set; }
            [System.ComponentModel.Category("Status")]
            public string Link { get; set; }
            [System.ComponentModel.Category("Status")]
            public string RX_Good_Packets { get; set; }
            [System.ComponentModel.Category("Status")]
            public string RX_Bad_Packets { get; set; }
            [System.ComponentModel.Category("Status")]
            public string TX_Good_Packets { get; set; }
            [System.ComponentModel.Category("Status")]
            public string TX_Bad_Packets { get; set; }
        }


        public calneNixExplorer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes every character other than ASCII letters, digits, '.', '_', ':' and '-'; null
        /// becomes "". Because spaces are removed, a value such as "rteth0 up" becomes the single
        /// word "rteth0up" in the command line.
        /// </summary>
        static string SafeArg(object value)
        {
            return Regex.Replace(Convert.ToString(value) ?? "", @"[^A-Za-z0-9._:\-]", "");
        }

        /// <summary>
        /// Builds the whole tree. The tree stays disabled unless the $SYSTEMDIR lookup returns a
        /// non-empty path, so on an empty result only RT and Logs exist and neither Programs nor
        /// Network is created.
        /// </summary>
        public void Init(App app, int targetidx)
        {
            m_App = app;
            m_TargetIdx = targetidx;
            tvExplorer.Enabled = false;
            grpCopy.Enabled = false; 

            // Shell icons: the drive icon for SystemDir and a folder icon for solutions that have
            // no solution.ico.
            IntPtr hD = GetSystemIcon("C:\\", true);
            IntPtr hF = GetSystemIcon("C:\\Windows", false);
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            imageList.Images.Add("support", System.Drawing.Icon.FromHandle(hD).ToBitmap());
            // imageidx tracks the next free slot, so the Add calls must keep their order: support
            // 0, sub 1, log 2, network 3, net_adapter 4, computer 5. Custom solution icons start
            // at 6.
            int imageidx = 0;
            int supportindex = imageidx++;
            imageList.Images.Add("sub", System.Drawing.Icon.FromHandle(hF).ToBitmap());
            imageidx++;
            imageList.Images.Add("log", Resources.Log);
            int logIndex = imageidx++;
            imageList.Images.Add("network", Resources.Network);
            int netwIndex = imageidx++;
            imageList.Images.Add("net_adapter", Resources.NetworkAdapter);
            imageidx++;
            imageList.Images.Add("computer", Resources.Computer);
            int moboIndex = imageidx++;

            tvExplorer.ImageList = imageList;
            // The RT root uses the computer image and SystemDir uses the drive image.
            TreeNode tvT = tvExplorer.Nodes.Add("RT", "RT", moboIndex, moboIndex);
            TreeNode tvD = tvExplorer.Nodes.Add("SystemDir", "SystemDir", supportindex, supportindex);
            TreeNode tvL = tvT.Nodes.Add("Logs", "Logs", logIndex, logIndex);
            // Fetches the target's log list right away, so app must be valid before Init is
            // called.
            GetLogFiles(tvL);

            String exeLocation = AppDomain.CurrentDomain.BaseDirectory;
            String systemdirprefix = null;
            StringBuilder dirStr = new StringBuilder(260);
            // Reads the $SYSTEMDIR value into a 260-character buffer; the local solution folders
            // are looked up under it.
            TargetManager.INIRead(null, null, "$SYSTEMDIR", dirStr, dirStr.Capacity, null);
            systemdirprefix = dirStr.ToString();
            if (systemdirprefix != "")
            {
                // There is no try here, so a missing or unreadable directory throws out of Init.
                string[] dirs = Directory.GetDirectories(systemdirprefix);
                Console.WriteLine("Files in parent directory: " + systemdirprefix);
                foreach (string dir in dirs)
                {
                    // only folders that contain powertek.ini file may be valid solutions
                    if (File.Exists(dir + @"\powertek.ini"))
                    {
                        string solutionName = Path.GetFileName(dir);
                        // use icon (if exists) faster 
                        string solutionFile = dir + @"\solution.ico";
                        TreeNode tvN = null;
                        if (File.Exists(solutionFile))
                        {
                            // The key is the same for every solution icon, but nodes refer to
                            // images by index, and imageidx advances so the next custom icon gets
                            // a new slot.
                            imageList.Images.Add(Path.GetFileNameWithoutExtension(solutionFile), new Icon(solutionFile));
                            tvN = new TreeNode(solutionName, imageidx, imageidx);
                            imageidx += 1;
                        }
                        else
                            tvN = new TreeNode(solutionName, 1, 1);
                        tvD.Nodes.Add(tvN);
                        // The full folder path; btnSave_Click zips it when this node is selected.
                        tvN.Tag = dir;
                    }
                }

                // Index 0 is the drive image, so Programs shares the SystemDir icon.
                m_Programs = tvExplorer.Nodes["RT"].Nodes.Add("Programs", "Programs", 0, 0);
                UpdatePrograms();

                m_Network = tvExplorer.Nodes["RT"].Nodes.Add("Network", "Network", netwIndex, netwIndex);

                // Any mouse click, including a right click, selects the node, so AfterSelect runs
                // and menu handlers see the node they were opened on.
                tvExplorer.NodeMouseClick += (sender, args) => tvExplorer.SelectedNode = args.Node;
                // Item 0 is Disable and item 1 is Enable. UpdateNetworkNodes switches them by
                // these indexes, so the order of adding matters.
                ContextMenuStrip ctxmenu = new ContextMenuStrip();
                ToolStripMenuItem disableRTnetItem = new ToolStripMenuItem();
                disableRTnetItem.Text = "Disable RTnet";
                disableRTnetItem.Click += DisableRTnet_Click;
                disableRTnetItem.Visible = false;
                ctxmenu.Items.Add(disableRTnetItem);
                ToolStripMenuItem enableRTnetItem = new ToolStripMenuItem();
                enableRTnetItem.Text = "Enable RTnet";
                enableRTnetItem.Click += EnableRTnet_Click;
                enableRTnetItem.Visible = false;
                ctxmenu.Items.Add(enableRTnetItem);
                m_Network.ContextMenuStrip = ctxmenu;
                // Must run after the menu is assigned, because UpdateNetworkNodes indexes
                // m_Network.ContextMenuStrip.Items.
                UpdateNetworkNodes();

                tvD.ExpandAll();
                tvExplorer.Enabled = true;
            }
        }

        /// <summary>
        /// Turns the target's process list into "name psfile" pairs, then syncs the children of
        /// m_Programs: it adds a node for each new name and removes nodes whose name is no longer
        /// listed. Existing nodes keep their position and menu.
        /// </summary>
        void UpdatePrograms()
        {
            string[] pnames = m_App.ReadPrograms(m_TargetIdx);
            List<string> runningprograms = new List<string>();
            int pyid = 0;
            int calcnum = 1000;

            foreach (string pname in pnames)
            {                
                if (pname.Contains(".xenomai"))
                {
                    // Splitting on an empty separator array splits on whitespace, and
                    // RemoveEmptyEntries merges runs of spaces, so field 10 is the eleventh token.
                    string[] pstrs = pname.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    if(pstrs.Length > 10)
                    {
                        // Example: "/opt/x/ctrl_64.xenomai" becomes "ctrl_64.xenomai", then
                        // "ctrl_64", then "ctrl", giving the file "/home/and/tmp/ctrl.ps".
                        string progname = pstrs[10].Split('/').Last().Split('.').First().Replace("_64","");
                        // When the next token contains the support path, token 12 in lower case
                        // replaces the derived name.
                        if(pstrs.Length>12 && pstrs[11].Contains("/home/and/itestrt/support"))                            
                            progname = pstrs[12].ToLower();
                        string psfile = string.Format("/home/and/tmp/{0}.ps", progname );
                        runningprograms.Add(progname + " " +psfile);
                    }                    
                }
                else if(pname.Contains("python_rt"))
                {
                    string[] pstrs = pname.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    // Only python_rt lines whose token 11 is exactly "--calcs" count.
                    if(pstrs.Length>11 && pstrs[11]=="--calcs")
                    {
                        string progname = pstrs[10].Split('/').Last();
                        string psfile = "/home/and/tmp";
                        // Matching lines are named by position. The 1st is skipped (pyid 0 to 1).
                        // The 2nd becomes "pycalcs1000" and calcnum drops to 100. The 3rd becomes
                        // "pycalcs_sys". The 4th becomes "pycalcs100", the 5th "pycalcs10", the
                        // 6th "pycalcs1", and after that calcnum is 0 from integer division. Names
                        // therefore depend on the order ReadPrograms returns.
                        if(pyid == 0)
                            pyid++;
                        else
                        {                            
                            if (pyid == 2)
                            {
                                progname = "pycalcs_sys";
                                psfile += "/pycalcs_sys.ps";
                            }
                            else
                            {
                                progname = string.Format("pycalcs{0}", calcnum);
                                psfile += string.Format("/pycalcs{0}.ps", calcnum);
                                calcnum /= 10;
                            }

                            pyid++;
                            runningprograms.Add(progname + " " + psfile);
                        }                                                                        
                    } 
                }
            }

            // Ordinal order of names, so new nodes are appended alphabetically among themselves.
            runningprograms.Sort();

            // add new programs
            foreach (string pr in runningprograms)
            {
                bool exists = false;
                int i = 0;
                // Names and paths come from whitespace-split tokens and contain no spaces, so
                // prs[0] is the name and prs[1] is the .ps path.
                string[] prs = pr.Split(' ');
                foreach (TreeNode tn in m_Programs.Nodes)                
                {
                    // Matching is by node text, so a name that repeats in the list still gets only
                    // one node.
                    if (tn.Text == prs[0])
                    {
                        exists = true;
                        break;
                    }

                    i++;
                }

                if (!exists)
                {
                    TreeNode tvP = m_Programs.Nodes.Add(prs[0], prs[0]);
                    ContextMenuStrip ctxmenu = new ContextMenuStrip();
                    tvP.ContextMenuStrip = ctxmenu;
                    // ViewProgramInfo_Click reads this pair: element 0 for the title and element 1
                    // for the file to view.
                    tvP.Tag = new string[] { prs[0], prs[1] };
                    ToolStripMenuItem viewProg = new ToolStripMenuItem();
                    viewProg.Text = "View";
                    viewProg.Tag = tvP;
                    viewProg.Visible = true;
                    viewProg.Click += ViewProgramInfo_Click;
                    ctxmenu.Items.Add(viewProg);
                }
            }

            // remove exited programs
            foreach (TreeNode tn in m_Programs.Nodes)
            {
                if(tn != null)
                {
                    bool exists = false;
                    int i = 0;
                    foreach (string pr in runningprograms)
                    {
                        if (tn.Text == pr.Split(' ').First())
                        {
                            exists = true;
                            break;
                        }

                        i++;
                    }

                    if(!exists)
                        m_Programs.Nodes.Remove(tn);
                }
            }
        }

        /// <summary>
        /// Rebuilds the Network children from scratch: one node per line of ReadEthernetProps,
        /// keyed by its first space-separated token. Each node's menu has "Setttings" as item 0 and
        /// may get a move item as item 1. The method then shows Disable or Enable on the Network
        /// menu, depending on whether RTnet reports "started".
        /// </summary>
        void UpdateNetworkNodes()
        {
            string[] strProps = m_App.ReadEthernetProps(m_TargetIdx);
            bool bValidInteface = false;

            m_Network.Nodes.Clear();
            m_Network.Collapse();
            foreach (string strProp in strProps)            
            {
                string[] splitProps = strProp.Split(' ');
                string strEthName = splitProps[0];
                // The children were just cleared, so this is non-null only when a name repeats
                // within the same list, and that line is then skipped.
                TreeNode tn = m_Network.Nodes[strEthName];
                // Interface nodes reuse the Network node's image index.
                int nmIdx = m_Network.ImageIndex;
                if (tn == null)
                {
                    string strEthDisplay = splitProps[0];
                    TreeNode tvE = m_Network.Nodes.Add(strEthDisplay, strEthDisplay, nmIdx, nmIdx);
                    // The raw split line; the click handlers parse it with UpdateEthernetProps
                    // when no EthernetProps object is stored yet.
                    tvE.Tag = splitProps;
                    ContextMenuStrip ctxmenu = new ContextMenuStrip();
                    tvE.ContextMenuStrip = ctxmenu;

                    ToolStripMenuItem viewProps = new ToolStripMenuItem();
                    viewProps.Text = "Setttings";
                    viewProps.Tag = tvE;
                    viewProps.Visible = true;
                    viewProps.Click += SetIP_Click;
                    ctxmenu.Items.Add(viewProps);

                    if (strEthDisplay.Contains("rteth")) // does this interface support RTnet?
                    {
                        ToolStripMenuItem movetolinux = new ToolStripMenuItem();
                        movetolinux.Text = "Move to Linux";
                        movetolinux.Tag = tvE;
                        movetolinux.Click += MoveToLinux_Click;
                        ctxmenu.Items.Add(movetolinux);
                        tvE.ContextMenuStrip = ctxmenu;
                    }
                    else
                    {
                        // Asks the target whether this interface has an RTnet counterpart.
                        string netcmd = string.Format("/usr/sbin/calnenix-rtnet iffind {0}", SafeArg(strEthDisplay));
                        string[] netnames = m_App.RunCmd(m_TargetIdx, netcmd);
                        // "Move to RTnet" is offered only when iffind's first line mentions rteth,
                        // the line has an address field, and that address (before '/') differs
                        // from the connection address. This keeps the interface carrying the
                        // connection from being offered.
                        if (netnames.Count() > 0 && netnames[0].Contains("rteth") && splitProps.Count() > 3 && splitProps[3].Split('/')[0] != m_App.GetIPAddress(m_TargetIdx))
                        {
                            ToolStripMenuItem movetorteth = new ToolStripMenuItem();
                            movetorteth.Text = "Move to RTnet";
                            movetorteth.Tag = tvE;
                            movetorteth.Click += MoveToRTnet_Click;
                            ctxmenu.Items.Add(movetorteth);
                        }

                    }

                    // Runs once for each newly added node; any "started" reply sets the flag. If
                    // no interfaces are listed, the flag stays false and Enable is shown.
                    string[] enetstat = m_App.RunCmd(m_TargetIdx, "/usr/sbin/calnenix-rtnet status");
                    if (enetstat.Count() > 0 && enetstat[0] == "started")
                        bValidInteface = true;
                }
            }

            if(bValidInteface == true)
            {
                // Indexes 0 and 1 are the Disable and Enable items built in Init.
                m_Network.ContextMenuStrip.Items[0].Visible = true;
                m_Network.ContextMenuStrip.Items[1].Visible = false;

                // enable rteth properties when rtnet is running
                foreach (TreeNode tn in m_Network.Nodes)
                {
                    // For native interfaces, item 1 when present is "Move to RTnet", which is
                    // usable only while RTnet runs.
                    if (tn.Text.StartsWith("en"))
                    {
                        if(tn.ContextMenuStrip.Items.Count > 1)
                            tn.ContextMenuStrip.Items[1].Enabled = true;
                    }
                }
            }
            else
            {
                m_Network.ContextMenuStrip.Items[0].Visible = false;
                m_Network.ContextMenuStrip.Items[1].Visible = true;

                // disable rteth properties when rtnet is down
                foreach (TreeNode tn in m_Network.Nodes)
                {
                    if (tn.Text.StartsWith("en"))
                    {
                        if (tn.ContextMenuStrip.Items.Count > 1)
                            tn.ContextMenuStrip.Items[1].Enabled = false;
                    }
                }
            }

            m_Network.Expand();
        }

        /// <summary>
        /// Returns the shell's small icon handle for a path; Init wraps it with Icon.FromHandle and
        /// copies it to a bitmap.
        /// </summary>
        private IntPtr GetSystemIcon(String path, Boolean isDirectory)
        {
            SHFILEINFO shfi = new SHFILEINFO();
            var attr = SHGFI_ICON | SHGFI_SMALLICON;
            if (isDirectory) attr |= FILE_ATTRIBUTE_DIRECTORY;
            SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi), attr);
            return shfi.hIcon;
        }

        /// <summary>
        /// Has two modes, chosen by the selected node's parent. For a solution folder it zips the
        /// folder into the temp directory and copies the zip to the chosen USB drive on the target.
        /// For a child of RT it saves the target's log archive to a local file. AfterSelect enables
        /// the Copy group only for solution folders and the Logs node.
        /// </summary>
        void btnSave_Click(object sender, EventArgs e) // handle save 
        {
            TreeNode selectedNode = tvExplorer.SelectedNode;

            if(selectedNode.Parent == tvExplorer.Nodes["SystemDir"])
            {
                try
                {
                    // USB Flash copy logic....
                    // first zip up target folder
                    string srcPath = (string)tvExplorer.SelectedNode.Tag;
                    string tempDownPath = Path.GetTempPath();

                    if (System.IO.Directory.Exists(srcPath))
                    {
                        string zipFileName = Path.GetFileName(srcPath) + ".zip";
                        string zipFileName2 = Path.Combine(tempDownPath, zipFileName);
                        if (File.Exists(zipFileName2))
                        {
                            // ZipFile.CreateFromDirectory throws if the destination exists, so a
                            // stale archive from an earlier copy is removed first.
                            File.Delete(zipFileName2);
                        }

                        // The archive is named after the folder, for example "Plant1" becomes
                        // "Plant1.zip" in the user's temp path.
                        ZipFile.CreateFromDirectory(srcPath, zipFileName2);
                        if (cmbDrives.SelectedIndex >= 0)
                        {
                            ComboboxItem item = (ComboboxItem)cmbDrives.Items[cmbDrives.SelectedIndex];
                            // item.Value is the drive identifier parsed in GetUsbDrives.
                            if (m_App.CopyToUsbDrive(m_TargetIdx, zipFileName2, item.Value))
                            {
                                tsslStatus.Text = "Copied solution to USB";
                            }
                            else
                            {
                                tsslStatus.Text = "Error during USB file copy";
                            }
                            // The Copy group is disabled after each attempt and is enabled again
                            // when a node is selected again.
                            grpCopy.Enabled = false;
                        }
                        else
                        {
                            tsslStatus.Text = "USB flash drive not found!";
                        }
                    }
                }
                catch (Exception ex)
                {

                    tsslStatus.Text = String.Format("Exception during USB file copy! {0}", ex.Message);
                }
            }
            else if(selectedNode.Parent == tvExplorer.Nodes["RT"])
            {
                try
                {
                    SaveFileDialog saveDlg = new SaveFileDialog();
                    saveDlg.Filter = "zip files (*.zip)|*.zip";
                    saveDlg.FilterIndex = 2;
                    saveDlg.RestoreDirectory = true;

                    if (saveDlg.ShowDialog() == DialogResult.OK)
                    {
                        string zipFileName2 = saveDlg.FileName;
                        // The file is removed first so App.GetLogFiles writes a new archive.
                        if (File.Exists(zipFileName2))
                        {
                            File.Delete(zipFileName2);
                        }
                        
                        if (m_App.GetLogFiles(m_TargetIdx, zipFileName2)) 
                        {
                            tsslStatus.Text = String.Format("Copied log files to {0}", zipFileName2);
                        }
                        else
                        {
                            tsslStatus.Text = "Error copying log files";
                        }
                        grpCopy.Enabled = false;

                    }                        
                    
                }
                catch(Exception ex)
                {
                    tsslStatus.Text = String.Format("Exception copying log files! {0}", ex.Message);
                }               

            }
        }

        

        private void tvSolutions_Click(object sender, EventArgs e)
        {
        }

        int MaskFromBroadcast(string strBcast)
        {
            string[] Bytes = strBcast.Split('.');
            int iMask = 32;
            for (int i = 3; i >= 0; i--)
            {
                if (Bytes[i].Equals("255"))
                    iMask -= 8;
            }

            return iMask;
        }

        int MaskFromIP(string strIp)
        {
            string[] Bytes = strIp.Split('/');
            if (Bytes.Count() > 1)
                return Convert.ToInt32(Bytes[1]);
            return 0;
        }

        /// <summary>
        /// With null it puts a blank object in the grid and returns null. Otherwise it fills the
        /// grid's current object, creating one if the grid is empty. Fields are: 0 name, 1 active
        /// ("1"), 2 plugged ("1"), 3 address, and 4 broadcast for rteth. It returns the object the
        /// grid shows, so callers can keep it in the node's Tag.
        /// </summary>
        EthernetProps UpdateEthernetProps(string[] strProps)
        {
            EthernetProps ep;            
            if(strProps == null)
            {
                ep = new EthernetProps();
                pgDetails.SelectedObject = ep;
                ep.Device = "";
                ep.Active = "";
                ep.IP = "";
                ep.Link = "";

                return null;
            }

            string strEthName = strProps[0];
            string strEthActive = strProps[1]; 
            string strEthPlugged = strProps[2];            
            string strEthIP = "";
            
            bool bEthActive = false;
            bool bEthPlugged = false;

            // The address is read only for active interfaces; inactive ones show an empty IP,
            // which makes SetIP_Click propose its default.
            if (strEthActive == "1")
            {
                bEthActive = true;
                strEthIP = strProps[3];

                if(strEthName.IndexOf("rteth") == 0) // add broadcast mask to ip for rteth
                {
                    int nSubnet = MaskFromBroadcast(strProps[4]);
                    strEthIP += string.Format("/{0}", nSubnet);
                }
            }

            if (strEthPlugged == "1")
                bEthPlugged = true;

            // Reusing the existing object keeps the packet counters that UpdateEthernetStats
            // already wrote.
            ep = (EthernetProps)pgDetails.SelectedObject;
            if (ep == null)
            {
                EthernetProps epProps = new EthernetProps();
                pgDetails.SelectedObject = epProps;
                ep = epProps;
            }

            ep.Device = strEthName;
            ep.Active = bEthActive ? "Yes" : "No";
            ep.IP = strEthIP;
            ep.Link = bEthPlugged ? "CONNECTED" : "UNCONNECTED!";

            return ep;
        }

        /// <summary>
        /// Copies fields 1 to 4 of a stats line (RX good, RX bad, TX good, TX bad; field 0 is the
        /// name) into the object shown in the grid. It does nothing when the grid is empty.
        /// </summary>
        void UpdateEthernetStats(TreeNode snode, string[] stats)
        {
            if (pgDetails.SelectedObject != null)
            {
                EthernetProps ep = (EthernetProps)pgDetails.SelectedObject;
                ep.RX_Good_Packets = stats[1];
                ep.RX_Bad_Packets = stats[2];
                ep.TX_Good_Packets = stats[3];
                ep.TX_Bad_Packets = stats[4];
                // The grid does not track changes to plain properties, so it has to be redrawn by
                // hand.
                pgDetails.Refresh();
            }   
        }

        /// <summary>
        /// The node text is the file name. remotePath is the local temp destination and filePath is
        /// the source in the target's log directory. Names containing ".zip" are saved through a
        /// dialog; other logs are copied to temp and opened in Notepad.
        /// </summary>
        void GetLogFile_Click(object sender, EventArgs e)
        {
            TreeNode tvLF = (TreeNode)(((ToolStripMenuItem)sender).Tag);
            string remotePath = Path.GetTempPath() + tvLF.Text;
            string filePath = "/home/and/itestrt/logs/" + tvLF.Text;

            try
            {
                if (tvLF.Text.Contains(".zip"))
                {                    
                    try
                    {
                        SaveFileDialog saveDlg = new SaveFileDialog();
                        saveDlg.Filter = "zip files (*.zip)|*.zip";
                        saveDlg.FilterIndex = 2; 
                        saveDlg.RestoreDirectory = true;                        

                        if (saveDlg.ShowDialog() == DialogResult.OK)
                        {
                            string zipFileName2 = saveDlg.FileName;
                            if (File.Exists(zipFileName2))
                            {
                                File.Delete(zipFileName2);
                            }

                            if(m_App.GetFile(m_TargetIdx, zipFileName2, filePath))
                                tsslStatus.Text = "Copied";                                                        
                        }
                    }
                    catch(Exception ex)
                    {
                        tsslStatus.Text = String.Format("Exception copying log files! {0}", ex.Message);
                    }
                }
                else if (m_App.GetFile(m_TargetIdx, remotePath, filePath))
                    Process.Start("notepad.exe", remotePath);
            }
            catch(Exception ex)
            {
                tsslStatus.Text = String.Format("Exception getting log file! {0}", ex.Message);
            }
        }

        /// <summary>
        /// When enabling succeeds, rebuilding the nodes also swaps the visible Enable and Disable
        /// items.
        /// </summary>
        void EnableRTnet_Click(object sender, EventArgs e)
        {
            TreeNode tvN = (TreeNode)(((ToolStripMenuItem)sender).Tag);

            try
            {
                if (m_App.EnableRTnet(m_TargetIdx))
                    UpdateNetworkNodes();                
            }
            catch (Exception ex)
            {
                tsslStatus.Text = String.Format("Exception enabling RTnet! {0}", ex.Message);
            }
        }

        /// <summary>
        /// The timer is paused while the modal viewer is open, so ticks cannot run UpdatePrograms
        /// and remove this node in the meantime.
        /// </summary>
        void ViewProgramInfo_Click(object sender, EventArgs e)
        {
            tmrUpdate.Enabled = false;

            TreeNode tvN = (TreeNode)(((ToolStripMenuItem)sender).Tag);
            string[] pinfo = (string[])tvN.Tag;
            string tip = "Program Viewer (" + pinfo[0] + ")";

            TextViewer tv = new TextViewer();
            // pinfo[1] is the .ps path on the target that was derived in UpdatePrograms.
            tv.Init(m_App, m_TargetIdx, pinfo[1], tip);
            
            tv.ShowDialog(this);
            tmrUpdate.Enabled = true;
        }

        /// <summary>
        /// Opens SetIPForm filled with the interface's address and mask, writes the result with
        /// enetcfg, then restarts the interface. An rteth interface is restarted with
        /// calnenix-rtnet and any other with ifdown and ifup. The interface holding the connection
        /// address is written but not restarted.
        /// </summary>
        void SetIP_Click(object sender, EventArgs e)
        {
            tmrUpdate.Enabled = false;

            TreeNode tvN = (TreeNode)(((ToolStripMenuItem)sender).Tag);
            // The node keeps the listed properties until the refresh timer replaces them.
            EthernetProps ep = tvN.Tag as EthernetProps ?? UpdateEthernetProps((string[])tvN.Tag);

            SetIPForm ipForm = new SetIPForm();
            ipForm.SetNicName(ep.Device);
            string strIP;
            int iMask;
            if (ep.IP != "")
            {
                strIP = ep.IP.Split('/')[0];
                iMask = MaskFromIP(ep.IP);
            }
            else
            {
                // Default shown when the interface has no address; the mask 24 goes with it.
                strIP = "192.168.100.148";
                iMask = 24;
            }

            ipForm.SetIpAddress(strIP);
            ipForm.SetIpMask(iMask);

            bool bModifyConnection = false;            
            // Restarting this interface would drop the session to the target, so the user must
            // confirm, and the restart is later skipped.
            if (strIP == m_App.GetIPAddress(m_TargetIdx)) // ip is the same as connection ip
            {
                bModifyConnection = true;
                if (MessageBoxEx.Show(this, "Changing main ip settings!\nAre you sure you want to continue?", "Network Settings",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    // Every return path re-enables the timer.
                    ipForm.Dispose();
                    tmrUpdate.Enabled = true;
                    return;
                }
            }

            if (ipForm.ShowDialog() == DialogResult.OK)
            {
                // The output of enetcfg is not checked; only the restart steps set the status
                // text.
                string netcmd = string.Format("enetcfg -w -e {0} -i {1} -m {2}", SafeArg(ep.Device), SafeArg(ipForm.GetIpAddress()), SafeArg(ipForm.GetIpMask()));
                m_App.RunCmd(m_TargetIdx, netcmd);

                if (ep.Device.StartsWith("rteth"))
                {
                    string strStatus = "Error restarting interface";
                    netcmd = string.Format("calnenix-rtnet ifdown {0}", SafeArg(ep.Device));

                    // No output from RunCmd counts as success, and any output counts as failure.
                    // ifup runs only after ifdown succeeds.
                    if (m_App.RunCmd(m_TargetIdx, netcmd).Count() == 0)
                    {
                        netcmd = string.Format("calnenix-rtnet ifup {0}", SafeArg(ep.Device));
                        if (m_App.RunCmd(m_TargetIdx, netcmd).Count() == 0)
                            strStatus = "Updated Network Settings";
                    }
                    tsslStatus.Text = strStatus;
                }
                else
                {
                    if (!bModifyConnection)
                    {
                        string strStatus = "Error restarting interface";
                        netcmd = string.Format("ifdown {0}", SafeArg(ep.Device));
                        if (m_App.RunCmd(m_TargetIdx, netcmd).Count() == 0)
                        {
                            netcmd = string.Format("ifup {0}", SafeArg(ep.Device));
                            if (m_App.RunCmd(m_TargetIdx, netcmd).Count() == 0)
                                strStatus = "Updated Network Settings";
                        }
                        tsslStatus.Text = strStatus;
                    }
                    else
                    {
                        tsslStatus.Text = "Updated Network Settings.  Settings take effect on reboot";
                    }
                }
            }
            ipForm.Dispose();

            tmrUpdate.Enabled = true;
        }

        /// <summary>
        /// Acts only on rteth devices; empty command output counts as success. The tree is not
        /// rebuilt here: a later tick rebuilds it when it sees an interface name with no node.
        /// </summary>
        void MoveToLinux_Click(object sender, EventArgs e)
        {
            tmrUpdate.Enabled = false;

            TreeNode tvN = (TreeNode)(((ToolStripMenuItem)sender).Tag);
            // The node keeps the listed properties until the refresh timer replaces them.
            EthernetProps ep = tvN.Tag as EthernetProps ?? UpdateEthernetProps((string[])tvN.Tag);

            if (ep.Device.StartsWith("rteth"))
            {
                string strStatus = "Error moving interface";
                string netcmd = string.Format("calnenix-rtnet ifdisable {0}", SafeArg(ep.Device));
                if (m_App.RunCmd(m_TargetIdx, netcmd).Count() == 0)
                {
                    strStatus = "Moved interface to Linux";
                }
                tsslStatus.Text = strStatus;
            }

            tmrUpdate.Enabled = true;
        }

        /// <summary>
        /// Acts only on devices whose name starts with "en"; empty command output counts as
        /// success.
        /// </summary>
        void MoveToRTnet_Click(object sender, EventArgs e)
        {
            tmrUpdate.Enabled = false;

            TreeNode tvN = (TreeNode)(((ToolStripMenuItem)sender).Tag);
            // The node keeps the listed properties until the refresh timer replaces them.
            EthernetProps ep = tvN.Tag as EthernetProps ?? UpdateEthernetProps((string[])tvN.Tag);

            if (ep.Device.StartsWith("en"))
            {
                string strStatus = "Error moving interface";
                string netcmd = string.Format("calnenix-rtnet ifenable {0}", SafeArg(ep.Device));
                if (m_App.RunCmd(m_TargetIdx, netcmd).Count() == 0)
                {
                    strStatus = "Moved interface to RTnet";
                }
                tsslStatus.Text = strStatus;
            }

            tmrUpdate.Enabled = true;
        }

        /// <summary>
        /// When disabling succeeds, the rebuild hides Disable and shows Enable.
        /// </summary>
        void DisableRTnet_Click(object sender, EventArgs e)
        {
            TreeNode tvN = (TreeNode)(((ToolStripMenuItem)sender).Tag);

            try
            {
                if (m_App.DisableRTnet(m_TargetIdx))
                    UpdateNetworkNodes(); // update nodes
            }
            catch (Exception ex)
            {
                tsslStatus.Text = String.Format("Exception disabling RTnet! {0}", ex.Message);
            }
        }

        /// <summary>
        /// Replaces the children of snode with one node per file in the target's log directory.
        /// Each node gets a "Get Log File" item whose Tag is that node, and all of them use snode's
        /// image.
        /// </summary>
        void GetLogFiles(TreeNode snode)
        {
            string[] logFiles = m_App.GetFilesInDir(m_TargetIdx, "/home/and/itestrt/logs");
            snode.Nodes.Clear();
            int logIdx = snode.ImageIndex;

            foreach (string log in logFiles)
            {
                TreeNode tvLogFile = snode.Nodes.Add(log, log, logIdx, logIdx);
                ContextMenuStrip ctxmenu = new ContextMenuStrip();
                ToolStripMenuItem viewProps = new ToolStripMenuItem();
                viewProps.Text = "Get Log File";
                viewProps.Tag = tvLogFile;
                viewProps.Click += GetLogFile_Click;
                ctxmenu.Items.Add(viewProps);
                tvLogFile.ContextMenuStrip = ctxmenu;
            }
        }

        /// <summary>
        /// Each line is read as "value,label", so "X,Y" shows as "USB: Y" with value "X". A line
        /// without a comma throws. Items are cleared on every pass, so only the last drive remains,
        /// and it is selected.
        /// </summary>
        void GetUsbDrives()
        {                        
            string[] drives = m_App.ReadUsbDrives(m_TargetIdx);
            foreach(string drive in drives)
            {
                ComboboxItem item = new ComboboxItem();
                item.Text = "USB: " + drive.Split(',')[1];
                item.Value = drive.Split(',')[0];
                cmbDrives.Items.Clear();
                cmbDrives.Items.Add(item);                
                cmbDrives.SelectedIndex = 0; // only one flash drive is supported
            }
        }

        /// <summary>
        /// Selecting a solution folder reloads the drives and enables the copy controls. Selecting
        /// Logs reloads drives and files, with the combo box disabled because the save goes to a
        /// local file. Selecting Network clears the grid, and selecting Programs refreshes the
        /// list. Any other node disables the Copy group and the grid.
        /// </summary>
        private void tvSolutions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tsslStatus.Text = "";
            
            TreeNode snode = tvExplorer.SelectedNode;
            if (snode.Parent == tvExplorer.Nodes["SystemDir"])
            {
                GetUsbDrives();
                cmbDrives.Enabled = true;
                grpCopy.Enabled = true;
            }
            else if (snode.Text == "Logs" && snode.Parent == tvExplorer.Nodes["RT"])
            {
                GetUsbDrives();
                GetLogFiles(snode);
                cmbDrives.Enabled = false;
                grpCopy.Enabled = true;
            }
            else if (snode == tvExplorer.Nodes["RT"].Nodes["Network"])
            {
                grpCopy.Enabled = false;
                UpdateEthernetProps(null);
            }
            else if (snode == tvExplorer.Nodes["RT"].Nodes["Programs"])
                UpdatePrograms();
            else
            {
                grpCopy.Enabled = false;
                pgDetails.Enabled = false;
            }

        }

        /// <summary>
        /// Called on ticks while an interface node is selected. It refreshes only the selected
        /// node's properties, stores the grid object in its Tag, and asks the target to signal the
        /// LED of native "en" ports. An unknown interface name triggers a full rebuild of the
        /// network nodes.
        /// </summary>
        void ReadEthernetProps()
        {
            string[] strProps = m_App.ReadEthernetProps(m_TargetIdx);
            foreach (string strProp in strProps)
            {
                string[] splitProps = strProp.Split(' ');
                string strEthName = splitProps[0];
                TreeNode tn = m_Network.Nodes[strEthName];

                if (tn != null)
                {
                    if (tn == tvExplorer.SelectedNode)
                    {
                        tn.Tag = UpdateEthernetProps(splitProps);

                        // flash ethernet led
                        string strEth = splitProps[0];                        
                        if(strEth.StartsWith("en")) // native interfaces only
                        {
                            m_App.SetEthernetLed(m_TargetIdx, strEth);
                        }
                    }
                }                                            
                else
                {
                    UpdateNetworkNodes();
                }
            }
        }

        /// <summary>
        /// Only the line whose name matches the selected node reaches the grid.
        /// </summary>
        void ReadEthernetStats()
        {
            string[] strStats = m_App.ReadEthernetStats(m_TargetIdx);
            foreach (string strStat in strStats)
            {
                string[] splitStats = strStat.Split(' ');
                string strEthName = splitStats[0];
                TreeNode tn = m_Network.Nodes[strEthName];
                if (tn != null && tn == tvExplorer.SelectedNode)
                {
                    UpdateEthernetStats(tn, splitStats);
                }
            }


        }

        /// <summary>
        /// Disables every item in the Network menu and in each interface menu, then explains why in
        /// the status bar.
        /// </summary>
        void DisableNetworkSettings()
        {
            foreach (var handler in m_Network.ContextMenuStrip.Items)
            {
                ((ToolStripItem)handler).Enabled = false;
            }
            foreach (var subnode in m_Network.Nodes)
            {
                foreach (var handler in ((TreeNode)subnode).ContextMenuStrip.Items)
                {
                    ((ToolStripItem)handler).Enabled = false;
                }
            }
            tsslStatus.Text = "Network settings disabled when calneNix is running";
        }

        /// <summary>
        /// Runs every second. It first checks the local machine for an RDBSERV process, then
        /// refreshes Programs when it or a child is selected, or the properties and stats when an
        /// interface node is selected. Any exception falls back to rebuilding the network nodes,
        /// and a second failure is shown in the status bar.
        /// </summary>
        private void tmrUpdate_Tick(object sender, EventArgs e)
        {
            try
            {
                // check calnenix integration 
                Process[] pname = Process.GetProcessesByName("RDBSERV");
                if (m_bNetworkSettingsEnabled && (pname.Length != 0)) // if RDBSERV is running network interface management is disabled
                {
                    m_bNetworkSettingsEnabled = false;
                    DisableNetworkSettings();
                }

                if (tvExplorer.SelectedNode != null)
                {
                    // Selecting a program node also keeps the list current, so exited programs
                    // disappear while one is selected.
                    if (tvExplorer.SelectedNode == m_Programs ||
                        tvExplorer.SelectedNode.Parent == m_Programs)
                    {
                        UpdatePrograms();
                    }
                    else
                    {
                        if (m_Network != null)
                        {
                            foreach (var node in m_Network.Nodes)
                            {
                                if (node == tvExplorer.SelectedNode)
                                {
                                    ReadEthernetProps();
                                    ReadEthernetStats();
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                if (m_Network != null)
                {
                    try
                    {
                        UpdateNetworkNodes();
                    }
                    catch (Exception ex)
                    {
                        tsslStatus.Text = String.Format("Exception updating network! {0}", ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// components owns tmrUpdate, so disposing the form also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and lays them out. The timer is enabled here with a 1000 ms
        /// interval, so it can tick before Init runs; the tick handler's null checks cover the tree
        /// being empty then.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(calneNixExplorer));
            this.tvExplorer = new System.Windows.Forms.TreeView();
            this.grpCopy = new System.Windows.Forms.GroupBox();
            this.cmbDrives = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.pgDetails = new System.Windows.Forms.PropertyGrid();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.grpCopy.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvExplorer
            // 
            this.tvExplorer.Location = new System.Drawing.Point(12, 12);
            this.tvExplorer.Name = "tvExplorer";
            this.tvExplorer.Size = new System.Drawing.Size(316, 453);
            this.tvExplorer.TabIndex = 0;
            this.tvExplorer.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSolutions_AfterSelect);
            this.tvExplorer.Click += new System.EventHandler(this.tvSolutions_Click);
            // 
            // grpCopy
            // 
            this.grpCopy.Controls.Add(this.cmbDrives);
            this.grpCopy.Controls.Add(this.btnSave);
            this.grpCopy.Location = new System.Drawing.Point(340, 383);
            this.grpCopy.Name = "grpCopy";
            this.grpCopy.Size = new System.Drawing.Size(289, 82);
            this.grpCopy.TabIndex = 3;
            this.grpCopy.TabStop = false;
            this.grpCopy.Text = "Copy";
            // 
            // cmbDrives
            // 
            this.cmbDrives.FormattingEnabled = true;
            this.cmbDrives.Location = new System.Drawing.Point(6, 19);
            this.cmbDrives.Name = "cmbDrives";
            this.cmbDrives.Size = new System.Drawing.Size(277, 21);
            this.cmbDrives.TabIndex = 4;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(6, 47);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(277, 25);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pgDetails
            // 
            this.pgDetails.Location = new System.Drawing.Point(340, 12);
            this.pgDetails.Name = "pgDetails";
            this.pgDetails.Size = new System.Drawing.Size(289, 365);
            this.pgDetails.TabIndex = 4;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 465);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(638, 22);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Enabled = true;
            this.tmrUpdate.Interval = 1000;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // calneNixExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(638, 487);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.pgDetails);
            this.Controls.Add(this.grpCopy);
            this.Controls.Add(this.tvExplorer);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "calneNixExplorer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "calneNix Explorer";
            this.grpCopy.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Lets the user pick a named group of stored PID gain sets from a tree, and keeps those groups in
 * a tab-separated config file. On load, LoadGroups parses the file into aryGroups, and the tree is
 * built from that list: group nodes are tagged "Group" and loop names are their children. The
 * bOpen flag chooses the mode. When true, OK looks up the gains of strPIDName, and optionally
 * strSim_PIDName, in the chosen group and copies them into the public string fields. When false,
 * OK only records the group so the caller can then call SaveGroupCfgFile. Every delete or save
 * rewrites the whole file from aryGroups.
 */
namespace PIDTune
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    using Console.Shared;

    using DevExpress.XtraEditors;

    public partial class PIDGroupDlg : Form
    {
        #region Private Fields

        /// <summary>
        /// Groups parsed from the config file, in file order. The tree's top-level nodes are built
        /// in the same order, and every save writes this list back in full.
        /// </summary>
        private System.Collections.Generic.List<PID_GROUP> aryGroups = new System.Collections.Generic.List<PID_GROUP>();

        /// <summary>
        /// True selects open mode, which reads gains from a group. False selects save mode, which
        /// shows the New Group button and tolerates a missing groups file. Must be set before the
        /// dialog loads.
        /// </summary>
        public bool bOpen = true;

        /// <summary>
        /// The group node chosen with OK (Mono's tree has no SelectedNode once the dialog has closed).
        /// </summary>
        private TreeNode nodeGroup;

        #endregion

        #region Public Properties

        /// <summary>
        /// Name of an optional second loop whose gains are also read in open mode; null skips that
        /// lookup.
        /// </summary>
        public string strSim_PIDName = null;

        public string strSim_P = null;

        public string strSim_I = null;

        public string strSim_D = null;

        /// <summary>
        /// Loop to look up in open mode and to store under in SaveGroupCfgFile; compared with loop
        /// names case-insensitively.
        /// </summary>
        public string strPIDName = null;

        public string strP = null;

        public string strI = null;

        public string strD = null;

        #endregion

        #region Constructors and Destructors

        // constructor ///////////////////////////////////
        public PIDGroupDlg()
        {
            this.InitializeComponent();

            this.Icon = Resource1.PIDTune;
        }

        #endregion

        // Form routines /////////////////////////////////

        #region Methods

        private void ApplyGroupSettings(string strGroup, string strPIDLoopName, bool bSimultaneousPID)
        {
            bool bGroupFound = false;

            for (int i = 0; i < this.aryGroups.Count; i++)
            {
                if (strGroup == this.aryGroups[i].groupname)
                {
                    for (int j = 0; j < this.aryGroups[i].aryItems.Count; j++)
                    {
                        if (string.Compare(strPIDLoopName, this.aryGroups[i].aryItems[j].name, true) == 0)
                        {
                            if (bSimultaneousPID)
                            {
                                this.strSim_P = this.aryGroups[i].aryItems[j].P;
                                this.strSim_I = this.aryGroups[i].aryItems[j].I;
                                this.strSim_D = this.aryGroups[i].aryItems[j].D;
                            }
                            else
                            {
                                this.strP = this.aryGroups[i].aryItems[j].P;
                                this.strI = this.aryGroups[i].aryItems[j].I;
                                this.strD = this.aryGroups[i].aryItems[j].D;
                            }

                            bGroupFound = true;
                            break;
                        }
                    }
                }

                // Stops the outer search once the loop was copied, so a later group with the same
                // name cannot overwrite the result.
                if (bGroupFound)
                {
                    break;
                }
            }
        }

        private void btnDeleteGroup_Click(object sender, EventArgs e)
        {
            // AfterSelect clears the selection for loop nodes, so a selected node here is always a
            // group node.
            if (this.treeGroups.SelectedNode == null)
            {
                return;
            }

            string strGroup = this.treeGroups.SelectedNode.Text;

            // delete treenode
            for (int i = 0; i < this.treeGroups.Nodes.Count; i++)
            {
                // Removes every top-level node carrying the group's text, while below only the
                // first matching entry of aryGroups is removed.
                if (this.treeGroups.Nodes[i].Text == strGroup)
                {
                    this.treeGroups.Nodes[i].Remove();
                }
            }

            for (int i = 0; i < this.aryGroups.Count; i++)
            {
                if (strGroup == this.aryGroups[i].groupname)
                {
                    this.aryGroups.RemoveAt(i);
                    break;
                }
            }

            // Rewrites the file at once, so the deletion stays even if the dialog is then
            // cancelled.
            this.SavePidGroupsCfgFile();
        }

        private void btnGroupOK_Click(object sender, EventArgs e)
        {
            // Without a selected group the dialog stays open after the message.
            TreeNode node = this.treeGroups.SelectedNode;
            if (null == node)
            {
                _ = XtraMessageBox.Show(Resource1.ERR_MSG_NOGROUP_SELECTED, Resource1.APPNAME);
                return;
            }

            if (this.bOpen)
            {
                bool bPIDLoopFound = false;
                int i;
                // The loop must be a child of the chosen group, matched case-insensitively.
                // Otherwise an error names the group and the loop, and the dialog stays open with
                // no fields changed.
                for (i = 0; i < node.Nodes.Count; i++)
                {
                    if (string.Compare(this.strPIDName, node.Nodes[i].Text, true) == 0)
                    {
                        bPIDLoopFound = true;
                        break;
                    }
                }

                if (bPIDLoopFound == false)
                {
                    _ = XtraMessageBox.Show(
                        string.Format(Resource1.ERR_MSG_NOGROUP_FOUND, node.Text, this.strPIDName),
                        Resource1.APPNAME);
                    return;
                }

                this.ApplyGroupSettings(node.Text, this.strPIDName, false);

                // The second loop is optional: when it is missing from the group, no message
                // appears and the strSim_ fields stay as they were.
                if (this.strSim_PIDName != null)
                {
                    for (i = 0; i < node.Nodes.Count; i++)
                    {
                        if (string.Compare(this.strSim_PIDName, node.Nodes[i].Text, true) == 0)
                        {
                            this.ApplyGroupSettings(node.Text, this.strSim_PIDName, true);
                            break;
                        }
                    }
                }
            }

            // Stored for SaveGroupCfgFile, which takes the group name from this node's text;
            // setting DialogResult closes the modal dialog.
            this.nodeGroup = node;
            this.DialogResult = DialogResult.OK;
        }

        private void btnNewGroup_Click(object sender, EventArgs e)
        {
            // The new node starts with an empty name and the "Group" tag, so AfterSelect keeps it
            // selectable, and editing its label supplies the name. aryGroups is not changed here;
            // SaveGroupCfgFile adds any group whose name is not yet in the list.
            TreeNode node = this.treeGroups.Nodes.Add(string.Empty);
            node.Tag = "Group";

            this.treeGroups.LabelEdit = true;
            this.treeGroups.SelectedNode = node;

            node.BeginEdit();
        }

        private void PIDGroupDlg_Load(object sender, EventArgs e)
        {
            // In open mode groups are only read, so the New Group button is hidden.
            if (this.bOpen)
            {
                this.btnNewGroup.Visible = false;
            }

            // load PID Groups file
            if (this.LoadGroups() == false && this.bOpen)
            {
                // A missing or unreadable groups file is an error only in open mode; in save mode
                // the tree simply starts empty.
                _ = XtraMessageBox.Show(Resource1.ERR_MSG_FAIL_OPENGROUP, Resource1.APPNAME);

                this.Close();
            }

            // populate tree with loaded PID Groups
            this.treeGroups.BeginUpdate();
            // Builds one top-level node per group, tagged "Group", with one untagged child per
            // loop. Nodes[i] is the node just added because the tree had no nodes before this
            // loop.
            for (int i = 0; i < this.aryGroups.Count; i++)
            {
                TreeNode node = this.treeGroups.Nodes.Add(this.aryGroups[i].groupname);
                node.Tag = "Group";

                for (int j = 0; j < this.aryGroups[i].aryItems.Count; j++)
                {
                    _ = this.treeGroups.Nodes[i].Nodes.Add(this.aryGroups[i].aryItems[j].name);
                }
            }

            this.treeGroups.EndUpdate();
        }

        private bool LoadGroups()
        {
            // The path comes from INI.Read on the support-directory entry; when no file exists
            // there, the method returns false with aryGroups left empty.
            string strGroupsFile = INI.Read(string.Empty, "$SUPPORTDIR\\pid\\pidgroups.cfg", null);

            if (File.Exists(strGroupsFile) == false)
            {
                return false;
            }

            StreamReader sr = new StreamReader(strGroupsFile, Encoding.Default);
            if (sr == null)
            {
                return false;
            }

            // Format, one trimmed line per record: "$GROUP name" opens a group, and each following
            // line "name<TAB>P=x<TAB>I=y<TAB>D=z" adds a loop to the most recent group.
            // "$END-GROUP" lines are skipped, as are any other lines that do not split into
            // exactly four tab fields.
            string strRecord = string.Empty;
            PID_GROUP pidGroup = null;
            while (sr.EndOfStream == false)
            {
                strRecord = sr.ReadLine().Trim();

                if (strRecord.IndexOf("$END-GROUP") == 0)
                {
                    continue;
                }

                // check PID group name
                if (strRecord.IndexOf("$GROUP") == 0)
                {
                    pidGroup = new PID_GROUP();

                    // Substring(6) drops "$GROUP", so "$GROUP Line A" gives the name "Line A"
                    // after the trim.
                    pidGroup.groupname = strRecord.Substring(6).Trim();
                    this.aryGroups.Add(pidGroup);
                    continue;
                }

                // parse data for this PID
                string[] as_data = strRecord.Split('\t');
                if (4 != as_data.Length)
                {
                    continue;
                }

                // Substring(2) strips each value's two-character prefix:
                // "Loop1<TAB>P=2.5<TAB>I=0.1<TAB>D=0" gives name "Loop1", P "2.5", I "0.1" and D
                // "0".
                PID_GROUP_ITEM pidItem = new PID_GROUP_ITEM();
                pidItem.name = as_data[0].Trim();
                pidItem.P = as_data[1].Substring(2);
                pidItem.I = as_data[2].Substring(2);
                pidItem.D = as_data[3].Substring(2);

                pidGroup.aryItems.Add(pidItem);
            }

            sr.Close();

            return true;
        }

        private void treeGroups_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Loop nodes have no tag, so the cast yields null and the selection is cleared. Only
            // group nodes stay selected, which the delete and OK handlers rely on.
            if ((string)e.Node.Tag != "Group")
            {
                this.treeGroups.SelectedNode = null;
            }
        }

        /// <summary>
        /// Updates or adds the current loop in the selected group, creates the group if needed, and
        /// rewrites the whole file. A group must have been chosen with OK before this is called.
        /// </summary>
        public void SaveGroupCfgFile(string strP, string strI, string strD)
        {
            string strNewGroup = this.nodeGroup.Text;
            bool bGroupFound = false;

            for (int iGrp = 0; iGrp < this.aryGroups.Count; iGrp++)
            {
                if (strNewGroup == this.aryGroups[iGrp].groupname)
                {
                    bGroupFound = true;

                    bool bLoopFound = false;

                    // The loop is matched case-insensitively and overwritten in place, keeping its
                    // position and the spelling of its name as stored.
                    for (int iPID = 0; iPID < this.aryGroups[iGrp].aryItems.Count; iPID++)
                    {
                        if (string.Compare(this.strPIDName, this.aryGroups[iGrp].aryItems[iPID].name, true) == 0)
                        {
                            this.aryGroups[iGrp].aryItems[iPID].P = strP;
                            this.aryGroups[iGrp].aryItems[iPID].I = strI;
                            this.aryGroups[iGrp].aryItems[iPID].D = strD;

                            bLoopFound = true;
                            break;
                        }
                    }

                    if (bLoopFound)
                    {
                        break;
                    }

                    // The group exists but lacks this loop, so the loop is appended at the end of
                    // the group.
                    PID_GROUP_ITEM pidItem = new PID_GROUP_ITEM();
                    pidItem.name = this.strPIDName;
                    pidItem.P = strP;
                    pidItem.I = strI;
                    pidItem.D = strD;

                    this.aryGroups[iGrp].aryItems.Add(pidItem);
                    break;
                }
            }

            // No group has this name, for example one just created with New Group, so a new group
            // with this one loop goes after all the others.
            if (bGroupFound == false)
            {
                PID_GROUP pidGroup = new PID_GROUP();
                pidGroup.groupname = strNewGroup;

                PID_GROUP_ITEM pidItem = new PID_GROUP_ITEM();
                pidItem.name = this.strPIDName;
                pidItem.P = strP;
                pidItem.I = strI;
                pidItem.D = strD;

                pidGroup.aryItems.Add(pidItem);
                this.aryGroups.Add(pidGroup);
            }

            this.SavePidGroupsCfgFile();
        }

        private void SavePidGroupsCfgFile()
        {
            // Overwrites the whole file in the layout LoadGroups reads; group and loop order
            // follow aryGroups.
            string strGroupsFile = INI.Read(string.Empty, "$SUPPORTDIR\\pid\\pidgroups.cfg", null);

            StreamWriter sw = new StreamWriter(strGroupsFile);
            if (sw == null)
            {
                return;
            }

            for (int iGrp = 0; iGrp < this.aryGroups.Count; iGrp++)
            {
                sw.WriteLine("$GROUP " + this.aryGroups[iGrp].groupname);

                for (int iPID = 0; iPID < this.aryGroups[iGrp].aryItems.Count; iPID++)
                {
                    // Each loop line gets "P=", "I=" and "D=" prefixes, which LoadGroups removes
                    // again with Substring(2).
                    sw.WriteLine(this.aryGroups[iGrp].aryItems[iPID].name
                                 + "\tP=" + this.aryGroups[iGrp].aryItems[iPID].P
                                 + "\tI=" + this.aryGroups[iGrp].aryItems[iPID].I
                                 + "\tD=" + this.aryGroups[iGrp].aryItems[iPID].D);
                }

                sw.WriteLine("$END-GROUP");
            }

            sw.Close();
        }

        // PID Groups class /////////////////////////////

        public class PID_GROUP_ITEM
        {
            #region Public Fields

            /// <summary>
            /// One loop's gains kept as strings, exactly as they appear in the file after the
            /// prefixes; this dialog never parses them as numbers.
            /// </summary>
            public string P;

            public string I;

            public string D;

            public string name;

            #endregion
        }

        /// <summary>
        /// A named group of loops; groupname is compared case-sensitively, unlike the loop names
        /// inside it.
        /// </summary>
        public class PID_GROUP
        {
            #region Public Fields

            public string groupname;

            public System.Collections.Generic.List<PID_GROUP_ITEM> aryItems = new System.Collections.Generic.List<PID_GROUP_ITEM>();

            #endregion
        }

        #endregion
    }
}

/*
 * Displays the call hierarchy of a named VCL script procedure as a tree that is filled lazily. The
 * constructor creates the root for the given name and fills its first level. Each later expansion
 * calls FillTree for that node. FillTree asks Solution.VCLScripts which procedures that name
 * calls, caches the answer per name and appends one child per call. Node Tags carry the procedure
 * names, which the cycle check and the lookups both depend on.
 */
using SolutionData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace SolutionEditors
{
    public class DlgHierarchy : DevExpress.XtraEditors.XtraForm
    {
        #region Private Fields

        private IContainer components = null;

        /// <summary>
        /// Image list positions for a procedure that was found, one that cannot be found, and the
        /// root.
        /// </summary>
        private int _IndexFound;
        private int _IndexNotFound;
        private int _IndexProc;
        /// <summary>
        /// Caches GetHierarchy results per procedure name, ignoring case and including null
        /// results, so each name is queried at most once per dialog.
        /// </summary>
        private Dictionary<string, VCLScriptCollection.CallInfo> _ProcInfo = new Dictionary<string, VCLScriptCollection.CallInfo>(StringComparer.OrdinalIgnoreCase);
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;

        #endregion Private Fields    
     
        #region Public Constructors
        public DlgHierarchy(string Name)
        {
            InitializeComponent();

            ImageList imgList = new ImageList();

            // Each index is read from Count just before its Add, so it equals that image's
            // position in the list.
            _IndexFound = imgList.Images.Count;
            imgList.Images.Add(Properties.Resources.PhaseDoc);

            _IndexNotFound = imgList.Images.Count;
            imgList.Images.Add(Properties.Resources.idr_mode);

            _IndexProc = imgList.Images.Count;
            imgList.Images.Add(Properties.Resources.Proc);

            treeList1.OptionsMenu.EnableNodeMenu = false;
            treeList1.OptionsBehavior.Editable = false;
            treeList1.OptionsView.ShowHorzLines = false;
            treeList1.OptionsView.ShowColumns = false;
            treeList1.OptionsView.ShowFirstLines = false;
            treeList1.OptionsView.ShowIndicator = false;
            treeList1.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.False;

            treeList1.SelectImageList = imgList;

            TreeListNode root = treeList1.AppendNode(null, null);
            root.ImageIndex = _IndexProc;
            root.SelectImageIndex = _IndexProc;
            root.SetValue(colName, Name);
            // HasChildren is set before any child exists so that the expand button shows. FillTree
            // clears it if the procedure calls nothing.
            root.HasChildren = true;
            root.Tag = Name;

            FillTree(root);

            root.Expand(false);

            // The handler is attached after the root has been filled and expanded by hand, so the
            // constructor's own Expand call does not pass through it.
            treeList1.BeforeExpand += TreeList1_BeforeExpand;
        }

        private void TreeList1_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            FillTree(e.Node);
        }

        /// <summary>
        /// Reports whether the node's name already appears on an ancestor, compared ignoring case.
        /// For A calling B calling A, the second A returns true.
        /// </summary>
        private bool IsCircularReference(TreeListNode Node)
        {
            string name = Node.Tag as string;

            Node = Node.ParentNode;
            while (Node != null)
            {
                string parentName = Node.Tag as string;
                if (string.Compare(parentName, name, true) == 0)
                {
                    return true;
                }

                Node = Node.ParentNode;
            }
            return false;
        }

        private void FillTree(TreeListNode Node)
        {
            if (IsCircularReference(Node))
            {
                // A single placeholder child marks the cycle. The count check keeps repeated
                // expansions from adding it again, and returning here stops the tree from growing
                // without end.
                if (Node.Nodes.Count == 0)
                {
                    TreeListNode child = treeList1.AppendNode(null, Node);
                    child.ImageIndex = -1;
                    child.SelectImageIndex = -1;
                    child.SetValue(colName, Properties.Resources.CIRCULAR_REFERENCE);
                }
                return;
            }


            string name = Node.Tag as string;

            VCLScriptCollection.CallInfo CalledProcs = null;
            if (false == _ProcInfo.TryGetValue(name, out CalledProcs))
            {
                Solution.VCLScripts.GetHierarchy(name, ref CalledProcs);
                _ProcInfo.Add(name, CalledProcs);
            }

            // A procedure with no recorded calls loses its expand button instead of showing an
            // empty branch.
            if (Node.HasChildren && (null == CalledProcs || CalledProcs.Name.Count == 0))
            {
                Node.HasChildren = false;
                return;
            }

            // Children are appended only once; later expansions of the same node find them already
            // present and add nothing.
            if (Node.Nodes.Count == 0 && CalledProcs.Name.Count > 0)
            {
                for (int i = 0; i < CalledProcs.Name.Count; i++)
                {
                    string ProcName = CalledProcs.Name[i];

                    TreeListNode child = treeList1.AppendNode(null, Node);
                    // The row text shows the call type before the name, while Tag keeps the bare
                    // name for lookups and the cycle check.
                    child.SetValue(colName, string.Format("{0} {1}", CalledProcs.Type[i], ProcName));
                    child.Tag = CalledProcs.Name[i];
                    int IndexImg = _IndexFound;

                    VCLScriptCollection.CallInfo ProcInfo = null;
                    // A name not yet cached counts as missing when FindItem with the Compile
                    // reason returns no SolutionItem. A cached null result also counts as missing.
                    if (false == _ProcInfo.TryGetValue(ProcName, out ProcInfo))
                    {
                        if (null == Solution.VCLScripts.FindItem(ProcName, FindItemReason.Compile) as SolutionItem)
                        {
                            IndexImg = _IndexNotFound;
                        }
                    }
                    else if (null == ProcInfo)
                    {
                        IndexImg = _IndexNotFound;
                    }

                    child.ImageIndex = IndexImg;
                    child.SelectImageIndex = IndexImg;
                    // Missing procedures get no expand button, so they are never filled.
                    child.HasChildren = !(IndexImg == _IndexNotFound);
                }
            }
        }
        #endregion Public Constructors 

        #region Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods 

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgHierarchy));
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName});
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Name = "treeList1";
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "treeListColumn1";
            this.colName.Name = "colName";
            // 
            // DlgHierarchy
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList1);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgHierarchy";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Lets a user link each definition of a reference model to a definition of the current model, with
 * one tab for signals and one for parameters, and returns the chosen pairs. ShowDialog fills a
 * reference list and a current list for each tab. Adapt then moves selected current rows into the
 * fifth column of selected reference rows, and Unadapt moves them back. Until the user accepts,
 * the pending links live only in the list views: each row Tag holds its definition, and a
 * reference row's fifth sub-item Tag holds the linked one. On accept, CreateLinkedDs copies those
 * links into LinkedSigDs and LinkedPrmDs as reference-to-current dictionaries, which a caller
 * reads after ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NordaTec.VSATesting.Components.CommonDef;
using NordaTec.Components.ModelDef.Properties;
using System.Collections;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// A modal form that can be shown more than once, because each ShowDialog call clears the link
    /// dictionaries and refills all four list views.
    /// </summary>
    internal class BrokenLinkRepair : Form
    {
        /// <summary>
        /// Column indices of the reference list views. The first four match the columns of the
        /// current lists, and index 4 is the extra linked-to sub-item that only reference rows get.
        /// </summary>
        protected const int K_COLUMNINDEX_REFNAME = 0;
        protected const int K_COLUMNINDEX_REFPATH = 1;
        protected const int K_COLUMNINDEX_REFDATATYPE = 2;
        protected const int K_COLUMNINDEX_REFSIZE = 3;
        protected const int K_COLUMNINDEX_REFLINKEDTO = 4;
        /// <summary>
        /// Column indices of the current list views, in the order AddCommonItem adds them: the name
        /// as item text, then path, data type and array size.
        /// </summary>
        protected const int K_COLUMNINDEX_NAME = 0;
        protected const int K_COLUMNINDEX_PATH = 1;
        protected const int K_COLUMNINDEX_DATATYPE = 2;
        protected const int K_COLUMNINDEX_SIZE = 3;

        /// <summary>
        /// Joins the system name and the subsystem path in the path column.
        /// </summary>
        protected const string K_PATH_DELIMITER = "/";

        /// <summary>
        /// The current model, used to resolve paths and fixed-point definitions of current rows. It
        /// is set only while ShowDialog runs.
        /// </summary>
        protected ModelDefinition _MD = null;
        /// <summary>
        /// The reference model, which plays the same role for reference rows.
        /// </summary>
        protected ModelDefinition _RefMD = null;

        /// <summary>
        /// One sorter per list view, each starting on the path column in ascending order.
        /// SortListView changes these objects in place, so a list's sort state carries over between
        /// ShowDialog calls.
        /// </summary>
        protected ListViewItemSort _RefSigSort = new ListViewItemSort(K_COLUMNINDEX_REFPATH, SortOrder.Ascending);
        protected ListViewItemSort _SigSort = new ListViewItemSort(K_COLUMNINDEX_PATH, SortOrder.Ascending);
        protected ListViewItemSort _RefPrmSort = new ListViewItemSort(K_COLUMNINDEX_REFPATH, SortOrder.Ascending);
        protected ListViewItemSort _PrmSort = new ListViewItemSort(K_COLUMNINDEX_PATH, SortOrder.Ascending);

        /// <summary>
        /// Accepted links, keyed by reference definition with the linked current definition as
        /// value. DoAccept is the only writer, and ShowDialog clears them at the start of each
        /// call; the signal dictionary below follows the same rule.
        /// </summary>
        private Dictionary<ParameterDefinition, ParameterDefinition> _LindedPrmDs
            = new Dictionary<ParameterDefinition, ParameterDefinition>();
        private Dictionary<SignalDefinition, SignalDefinition> _LinkedSigDs
             = new Dictionary<SignalDefinition,SignalDefinition>();

        /// <summary>
        /// True while a button handler runs. This lets FormClosing tell a close started by OK,
        /// Cancel or Skip from one started by the user, which needs its own confirmation.
        /// </summary>
        protected bool _IsClosingInCode = false;

        /// <summary>
        /// Stored form properties: they are applied when the form is shown and read back in
        /// FormClosing, so this field must be non-null from ShowDialog until the form has closed.
        /// </summary>
        private BrokenLinkRepairSetting _Setting = null;

        #region Constructor
        /// <summary>
        /// PostInit must follow InitializeComponent, because it uses the designer-created controls
        /// and the designed Size.
        /// </summary>
        public BrokenLinkRepair()
        {
            this.InitializeComponent();
            this.PostInit();
        } 
        #endregion

        #region Public Event/Properties
        /// <summary>
        /// The contents only mean something after ShowDialog returned OK. After Cancel or Skip they
        /// stay empty, because ShowDialog cleared them and only DoAccept fills them.
        /// </summary>
        public Dictionary<ParameterDefinition, ParameterDefinition> LinkedPrmDs
        {
            get { return _LindedPrmDs; }
        }
        public Dictionary<SignalDefinition, SignalDefinition> LinkedSigDs
        {
            get { return _LinkedSigDs; }
        } 

        /// <summary>
        /// The tab page objects are returned even while UpdateTabPageView has them removed from the
        /// tab control.
        /// </summary>
        public TabPage TabPageSig
        {
            get
            {
                return this.tabPageSig;
            }
        }

        public TabPage TabPagePrm
        {
            get
            {
                return this.tabPagePrm;
            }
        }
        #endregion

        #region Property

        protected BrokenLinkRepairSetting Setting
        {
            get
            {
                return this._Setting;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Shows the dialog modally for the given lists. The models are stored first because
        /// AddCommonItem reads _MD and _RefMD to build the path column. Each dictionary is cleared
        /// before its lists are rebuilt, so links from an earlier call never carry over.
        /// </summary>
        public DialogResult ShowDialog(List<ParameterDefinition> prmDs, List<ParameterDefinition> refPrmDs,
            List<SignalDefinition> sigDs, List<SignalDefinition> refSigDs, ModelDefinition mD, ModelDefinition refMD,
            BrokenLinkRepairSetting setting)
        {
            this._MD = mD;
            this._RefMD = refMD;
            this._Setting = setting;
            // Applies the stored settings to this form before it is shown; FormClosing writes them
            // back.
            this._Setting.SetPropertyTo(this);

            //Clear Linked CommonDef key-value.
            this.ClearLinkedDs(this._LinkedSigDs);

            //Update ListVies Item
            this.UpdateRefListViewItems<SignalDefinition>(refSigDs, this.listViewRefSig);
            this.UpdateListViewItems<SignalDefinition>(sigDs, this.listViewSig);

            //Clear Linked CommonDef key-value.
            this.ClearLinkedDs(this._LindedPrmDs);

            //Update ListVies Item
            this.UpdateRefListViewItems<ParameterDefinition>(refPrmDs, this.listViewRefPrm);
            this.UpdateListViewItems<ParameterDefinition>(prmDs, this.listViewPrm);

            // Preselecting the first row of each list lets Adapt be used at once, and
            // UpdateTabPageView below reads these selections to enable the buttons.
            if (this.listViewRefSig.Items.Count > 0)
            {
                this.listViewRefSig.Items[0].Selected = true;
            }
            if (this.listViewSig.Items.Count > 0)
            {
                this.listViewSig.Items[0].Selected = true;
            }
            if (this.listViewRefPrm.Items.Count > 0)
            {
                this.listViewRefPrm.Items[0].Selected = true;
            }
            if (this.listViewPrm.Items.Count > 0)
            {
                this.listViewPrm.Items[0].Selected = true;
            }

            // A tab whose reference list or current list is empty is hidden, since nothing could
            // be linked there.
            this.UpdateTabPageView(this.tabPageSig, this.listViewRefSig, this.listViewSig,
                this.buttonAdaptSig, this.buttonUnadaptSig);
            this.UpdateTabPageView(this.tabPagePrm, this.listViewRefPrm, this.listViewPrm,
                this.buttonAdaptPrm, this.buttonUnadaptPrm);

            // Calls the parameterless Form.ShowDialog overload, which blocks until the form
            // closes. FormClosing has already used _Setting by then, before it is cleared below.
            DialogResult result = this.ShowDialog();

            this._MD = null;
            this._RefMD = null;
            this._Setting = null;

            return result;
        }

        #endregion

        #region Metheods

        /// <summary>
        /// Makes the designed size the minimum window size and keeps each splitter pane at least
        /// 200 pixels wide. It also attaches the sorters, so every list starts sorted by path.
        /// </summary>
        protected void PostInit()
        {
            this.MinimumSize = Size;

            this.splitContainerPrm.Panel1MinSize = 200;
            this.splitContainerPrm.Panel2MinSize = 200;

            this.splitContainerSig.Panel1MinSize = 200;
            this.splitContainerSig.Panel2MinSize = 200;

            this.listViewRefSig.ListViewItemSorter = this._RefSigSort;
            this.listViewSig.ListViewItemSorter = this._SigSort;
            this.listViewRefPrm.ListViewItemSorter = this._RefPrmSort;
            this.listViewPrm.ListViewItemSorter = this._PrmSort;
        }

        /// <summary>
        /// Drops every reference the rows hold to definitions, including the linked definition in
        /// each reference row's fifth sub-item, then empties the lists and dictionaries.
        /// </summary>
        protected void PreTerm()
        {
            this.ClearLinkedDs(this._LinkedSigDs);
            this.ReleaseRefListView(this.listViewRefSig);
            this.ReleaseListView(this.listViewSig);

            this.ClearLinkedDs(this._LindedPrmDs);
            this.ReleaseRefListView(this.listViewRefPrm);
            this.ReleaseListView(this.listViewPrm);
        }

        /// <summary>
        /// A null dictionary is ignored.
        /// </summary>
        protected void ClearLinkedDs(IDictionary dictionary)
        {
            if (dictionary != null)
            {
                dictionary.Clear();
            }
        }

        /// <summary>
        /// Builds the accepted links from one reference list. Each row whose fifth sub-item Tag is
        /// set adds the pair (row Tag, that Tag), and rows without a link are skipped.
        /// IDictionary.Add throws if two rows carry the same reference definition.
        /// </summary>
        protected void CreateLinkedDs(IDictionary dictionary, ListView listView)
        {
            foreach (ListViewItem item in listView.Items)
            {
                object tag1 = item.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag;
                if (tag1 != null)
                {
                    object tag2 = item.Tag;
                    if (tag2 != null)
                    {
                        dictionary.Add(tag2, tag1);
                    }
                }
            }
        }

        protected void ReleaseRefListView(ListView listView)
        {
            foreach (ListViewItem item in listView.Items)
            {
                item.Tag = null;
                item.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag = null;
            }
            listView.Items.Clear();
        }

        /// <summary>
        /// Rebuilds a reference list. Each row gets the four common columns from AddCommonItem plus
        /// an empty fifth sub-item, where Adapt later stores the linked definition. BeginUpdate and
        /// EndUpdate hold off redraws while the rows are added.
        /// </summary>
        protected void UpdateRefListViewItems<T>(List<T> refDs, ListView listView) where T : CommonDefinition
        {
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (T definition in refDs)
            {
                ListViewItem item = this.AddCommonItem<T>(listView, _RefMD, definition);
                ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
                subItem.Text = string.Empty;
                item.SubItems.Add(subItem);
            }
            listView.EndUpdate();
        }

        /// <summary>
        /// Unlike ReleaseRefListView, current rows have no fifth sub-item to clear.
        /// </summary>
        protected void ReleaseListView(ListView listView)
        {
            foreach (ListViewItem item in listView.Items)
            {
                item.Tag = null;
            }
            listView.Items.Clear();
        }

        /// <summary>
        /// Rebuilds a current list. Its paths are resolved against _MD, so _MD must be set first.
        /// </summary>
        protected void UpdateListViewItems<T>(List<T> ds, ListView listView) where T : CommonDefinition
        {
            listView.BeginUpdate();
            listView.Items.Clear();
            foreach (T definition in ds)
            {
                this.AddCommonItem<T>(listView, _MD, definition);
            }
            listView.EndUpdate();
        }

        /// <summary>
        /// Adds one row whose Tag is the definition itself, so handlers can recover the definition
        /// from any row. The path column is the name of the system found by ModelIndex, then "/",
        /// then the subsystem's full path. For example, system "Sys" and subsystem path "Top/Ctrl"
        /// give "Sys/Top/Ctrl". Returns the row that Items.Add returns.
        /// </summary>
        protected ListViewItem AddCommonItem<T>(ListView listView, ModelDefinition modelDefinition,
            T definition) where T : CommonDefinition
        {
            ListViewItem item = new ListViewItem();
            item.Tag = definition;
            item.Text = definition.NameOnModel;
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
            string systemName = modelDefinition.SysDM.GetSystemDefinition(definition.ModelIndex).Name;
            string subsystemID = definition.SubsystemIDInSource;
            SubsystemDefinition subDefinition = modelDefinition.SubDM.ItemOf(subsystemID);
            subItem.Text = systemName + K_PATH_DELIMITER + subDefinition.FullPathOnModel;
            item.SubItems.Add(subItem);

            subItem = new ListViewItem.ListViewSubItem();
            subItem.Text = CommonUtil.GetModelDataTypeText(definition.ModelDataType);
            item.SubItems.Add(subItem);

            subItem = new ListViewItem.ListViewSubItem();
            subItem.Text = definition.ArraySize.ToString();
            item.SubItems.Add(subItem);

            return listView.Items.Add(item);
        }

        /// <summary>
        /// Refreshes the Adapt and Unadapt button states on both tabs.
        /// </summary>
        protected void UpdateView()
        {
            this.UpdateButtonsView(this.listViewRefSig, this.listViewSig,
                this.buttonAdaptSig, this.buttonUnadaptSig);
            this.UpdateButtonsView(this.listViewRefPrm, this.listViewPrm,
                this.buttonAdaptPrm, this.buttonUnadaptPrm);
        }

        /// <summary>
        /// Removing the page from tabControl1 hides it; when it comes back, TabPages.Add appends it
        /// at the end.
        /// </summary>
        protected void UpdateTabPageView(TabPage tabPage, ListView refListView, ListView listView,
            Button adaptButton, Button unadaptButton)
        {
            if (refListView.Items.Count == 0 || listView.Items.Count == 0)
            {
                if (this.tabControl1.TabPages.Contains(tabPage))
                {
                    this.tabControl1.TabPages.Remove(tabPage);
                }
                tabPage.Enabled = false;
            }
            else
            {
                if (!this.tabControl1.TabPages.Contains(tabPage))
                {
                    this.tabControl1.TabPages.Add(tabPage);
                }
                tabPage.Enabled = true;
            }

            this.UpdateButtonsView(refListView, listView, adaptButton, unadaptButton);
        }

        /// <summary>
        /// Adapt needs a selection on both sides. Unadapt only needs one on the reference side,
        /// because it acts on the links held by reference rows.
        /// </summary>
        protected void UpdateButtonsView(ListView refListView, ListView listView, Button adaptButton,
            Button unadaptButton)
        {
            if (listView.SelectedItems.Count > 0 && refListView.SelectedItems.Count > 0)
            {
                adaptButton.Enabled = true;
            }
            else
            {
                adaptButton.Enabled = false;
            }

            if (refListView.SelectedItems.Count > 0)
            {
                unadaptButton.Enabled = true;
            }
            else
            {
                unadaptButton.Enabled = false;
            }
        }

        /// <summary>
        /// Links selected current rows to selected reference rows by position: the i-th selected
        /// current row goes to the i-th selected reference row, in the order the list views report
        /// their selections. Pairing stops at the shorter selection. For example, with three
        /// reference rows and two current rows selected, only the first two reference rows are
        /// handled and the third keeps its state.
        /// </summary>
        protected void Adapt<T>(ListView refListView, ListView listView) where T : CommonDefinition
        {
            // Together with the break below, this limits the loop to the smaller of the two
            // selection counts.
            int count = listView.SelectedItems.Count;
            // Names of reference rows that failed a check, one string per kind of mismatch; each
            // string feeds one warning box.
            string noMatchTargetNames = string.Empty;
            string noMatchDataTypeSizeNames = string.Empty;
            string noMatchFixedPointNames = string.Empty;

            // Current definitions pushed out when a reference row is linked again. They are put
            // back into the current list so that none is lost.
            List<T> keepList = new List<T>();
            for (int i = 0; i < refListView.SelectedItems.Count; i++)
            {
                if (i >= count)
                {
                    break;
                }

                ListViewItem item = listView.SelectedItems[i];
                ListViewItem refItem = refListView.SelectedItems[i];
                T definition = item.Tag as T;
                T refDefinition = refItem.Tag as T;

                //同じIndexでなければ対象名リスト
                if (!this.IsSameModelIndex<T>(definition, refDefinition))
                {
                    // The first name starts the list and later names follow after a CRLF, so the
                    // message shows one name per line.
                    if (string.IsNullOrEmpty(noMatchTargetNames))
                    {
                        noMatchTargetNames = refDefinition.NameOnModel;
                    }
                    else
                    {
                        noMatchTargetNames += "\r\n" + refDefinition.NameOnModel;
                    }
                    // A failed pair is skipped, and both of its rows stay as they were.
                    continue;
                }
                //同型・同サイズでなければ対象名リスト
                if (!this.IsSameModelDataTypeAndSize<T>(definition, refDefinition))
                {
                    if (string.IsNullOrEmpty(noMatchDataTypeSizeNames))
                    {
                        noMatchDataTypeSizeNames = refDefinition.NameOnModel;
                    }
                    else
                    {
                        noMatchDataTypeSizeNames += "\r\n" + refDefinition.NameOnModel;
                    }
                    continue;
                }

                //固定小数点情報が無いか、同じでなければ対象名リスト
                if (refDefinition.ModelDataType == ModelDataType.FixedPoint)
                {
                    // This point is reached only when the data types already match, so both
                    // definitions are fixed-point here. Each fixed-point ID is resolved in its own
                    // model.
                    string fixedPointID1 = definition.FixedPointIDInSource;
                    FixedPointDefinition fixedPointDefinition1 = this._MD.FpDM.ItemOf(fixedPointID1);
                    string fixedPointID2 = refDefinition.FixedPointIDInSource;
                    FixedPointDefinition fixedPointDefinition2 = this._RefMD.FpDM.ItemOf(fixedPointID2);
                    if (!IsSameFixedPointDefinition(fixedPointDefinition1, fixedPointDefinition2))
                    {
                        if (string.IsNullOrEmpty(noMatchFixedPointNames))
                        {
                            noMatchFixedPointNames = refDefinition.NameOnModel;
                        }
                        else
                        {
                            noMatchFixedPointNames += "\r\n" + refDefinition.NameOnModel;
                        }
                        continue;
                    }
                }

                // If this reference row was already linked, its earlier current definition is kept
                // for re-adding below, so linking again swaps the definitions rather than dropping
                // one.
                if (refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag != null)
                {
                    keepList.Add((T)(refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag));
                }

                // The link is stored on the reference row: the definition goes in the sub-item Tag
                // and its name becomes the visible text.
                refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag = item.Tag;
                refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Text = item.Text;
                // A null Tag marks this current row as taken; the loop below removes rows whose
                // Tag is null.
                item.Tag = null;
            }

            foreach (ListViewItem item in listView.Items)
            {
                if (item.Tag == null)
                {
                    listView.Items.Remove(item);
                }
            }

            // Pushed-out definitions come back as new current rows built against _MD.
            foreach (T definition2 in keepList)
            {
                this.AddCommonItem(listView, _MD, definition2);
            }


            // Each kind of mismatch gets its own warning box, which lists the reference names
            // collected above.
            bool hasWarning = false;
            if (!string.IsNullOrEmpty(noMatchTargetNames))
            {
                MessageBox.Show(Resources.BrokenLinkRepair_NoMatchTargetWarningMsg + "\r\n" +
                    noMatchTargetNames, Configuration.MessageBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                hasWarning = true;
            }
            if (!string.IsNullOrEmpty(noMatchDataTypeSizeNames))
            {
                MessageBox.Show(Resources.BrokenLinkRepair_NoMatchDataTypeSizeWarningMsg + "\r\n" +
                    noMatchDataTypeSizeNames, Configuration.MessageBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                hasWarning = true;
            }
            if (!string.IsNullOrEmpty(noMatchFixedPointNames))
            {
                MessageBox.Show(Resources.BrokenLinkRepair_NoMatchFixedPointWarningMsg + "\r\n" +
                    noMatchFixedPointNames, Configuration.MessageBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                hasWarning = true;
            }

            // After any warning the method returns without resetting the selection.
            if (hasWarning)
            {
                return;
            }

            // Without warnings, the selection moves to the first remaining current row, ready for
            // the next Adapt.
            if (listView.Items.Count > 0)
            {
                listView.SelectedItems.Clear();
                listView.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Undoes the link on every selected reference row that has one. The linked definition
        /// returns to the current list as a new, selected row, and the fifth sub-item is emptied.
        /// Rows without a link are passed over.
        /// </summary>
        protected void Unadapt<T>(ListView refListView, ListView listView) where T : CommonDefinition
        {
            for (int i = 0; i < refListView.SelectedItems.Count; i++)
            {
                ListViewItem refItem = refListView.SelectedItems[i];

                if (refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag != null)
                {
                    T definition = refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag as T;

                    ListViewItem item = this.AddCommonItem<T>(listView, _MD, definition);
                    if (item != null)
                    {
                        // Clearing the selection at index 0 lets the rows restored by this call
                        // replace the earlier selection.
                        if (i == 0)
                        {
                            listView.SelectedItems.Clear();
                        }
                        item.Selected = true;
                    }

                    refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Tag = null;
                    refItem.SubItems[K_COLUMNINDEX_REFLINKEDTO].Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation and returns false if the user cancels, which leaves the form open.
        /// Only on OK are the links of both tabs copied into the dictionaries and DialogResult set
        /// to OK.
        /// </summary>
        protected bool DoAccept()
        {
            if (MessageBox.Show(Resources.BrokenLinkRepair_AcceptWarningMsg, Configuration.MessageBoxTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return false;
            }

            this.CreateLinkedDs(this._LinkedSigDs, this.listViewRefSig);
            this.CreateLinkedDs(this._LindedPrmDs, this.listViewRefPrm);

            DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>
        /// Uses the same confirmation pattern. A confirmed cancel leaves the dictionaries empty and
        /// ends with DialogResult.Cancel.
        /// </summary>
        protected bool DoCancel()
        {
            if (MessageBox.Show(Resources.BrokenLinkRepair_CancelWarningMsg, Configuration.MessageBoxTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return false;
            }

            DialogResult = DialogResult.Cancel;
            return true;
        }

        /// <summary>
        /// A confirmed skip records no links and ends with DialogResult.Ignore, so the caller can
        /// tell skipping apart from cancelling.
        /// </summary>
        protected bool DoSkip()
        {
            if (MessageBox.Show(Resources.BrokenLinkRepair_SkipWarningMsg, Configuration.MessageBoxTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return false;
            }

            DialogResult = DialogResult.Ignore;
            return true;
        }

        /// <summary>
        /// Adapt rejects pairs whose ModelIndex differs.
        /// </summary>
        protected bool IsSameModelIndex<T>(T definition, T refDefinition) where T : CommonDefinition
        {
            return definition.ModelIndex == refDefinition.ModelIndex;
        }

        /// <summary>
        /// Data type and array size must both be equal. For example, the same type with array size
        /// 1 against array size 4 fails.
        /// </summary>
        protected bool IsSameModelDataTypeAndSize<T>(T definition, T refDefinition) where T : CommonDefinition
        {
            if (definition.ModelDataType == refDefinition.ModelDataType && definition.ArraySize == refDefinition.ArraySize)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when either definition is missing, so an unresolved fixed-point ID counts
        /// as a mismatch. Otherwise all five scaling fields must be equal.
        /// </summary>
        protected bool IsSameFixedPointDefinition(FixedPointDefinition definition, FixedPointDefinition refDefinition)
        {
            if (definition == null || refDefinition == null)
            {
                return false;
            }

            if (definition.IsSigned == refDefinition.IsSigned &&
                definition.RequiredBits == refDefinition.RequiredBits &&
                definition.FixedExp == refDefinition.FixedExp &&
                definition.FracSlope == refDefinition.FracSlope &&
                definition.Bias == refDefinition.Bias)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clicking the column a list is already sorted by flips the order, and clicking another
        /// column switches to that column in ascending order. For example, on a list sorted by path
        /// ascending, clicking path gives descending, and then clicking data type gives data type
        /// ascending. A null listView is ignored, and a list without a ListViewItemSort is sorted
        /// again with its current sorter.
        /// </summary>
        protected void SortListView(int columnIndex, ListView listView)
        {
            if (listView != null)
            {
                ListViewItemSort itemSort = listView.ListViewItemSorter as ListViewItemSort;
                if (itemSort != null)
                {
                    if (itemSort.ColumnIndex == columnIndex)
                    {
                        if (itemSort.Order == SortOrder.Ascending)
                        {
                            itemSort.Order = SortOrder.Descending;
                        }
                        else
                        {
                            itemSort.Order = SortOrder.Ascending;
                        }
                    }
                    else
                    {
                        itemSort.ColumnIndex = columnIndex;
                        itemSort.Order = SortOrder.Ascending;
                    }
                }
                listView.Sort();
            }
        }

        #endregion

        #region Events

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Set before asking: where the runtime closes a modal form as soon as DialogResult is
            // set, that close comes from this code too.
            this._IsClosingInCode = true;
            if (this.DoAccept())
            {
                Close();
            }
            this._IsClosingInCode = false;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Set before asking: where the runtime closes a modal form as soon as DialogResult is
            // set, that close comes from this code too.
            this._IsClosingInCode = true;
            if (this.DoCancel())
            {
                Close();
            }
            this._IsClosingInCode = false;
        }

        private void buttonSkip_Click(object sender, EventArgs e)
        {
            // Set before asking: where the runtime closes a modal form as soon as DialogResult is
            // set, that close comes from this code too.
            this._IsClosingInCode = true;
            if (this.DoSkip())
            {
                Close();
            }
            this._IsClosingInCode = false;
        }

        /// <summary>
        /// A close not started by the buttons, such as from the window's close box, gets the cancel
        /// confirmation, and declining keeps the form open. The settings are read back only when
        /// the close goes ahead.
        /// </summary>
        private void BrokenLinkRepair_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this._IsClosingInCode && e.CloseReason == CloseReason.UserClosing)
            {
                if (!this.DoCancel())
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                this._Setting.GetPropertyFrom(this);
            }
        }

        /// <summary>
        /// Wired to the Click events of the four list views and the tab control, so button states
        /// follow every selection change made by clicking.
        /// </summary>
        private void HandleUpdateView(object sender, EventArgs e)
        {
            this.UpdateView();
        }

        /// <summary>
        /// The sender decides which tab is affected; any other sender does nothing and skips the
        /// refresh.
        /// </summary>
        private void HandleAdapt(object sender, EventArgs e)
        {
            if (sender == this.buttonAdaptSig)
            {
                this.Adapt<SignalDefinition>(this.listViewRefSig, this.listViewSig);
            }
            else if (sender == this.buttonAdaptPrm)
            {
                this.Adapt<ParameterDefinition>(this.listViewRefPrm, this.listViewPrm);
            }
            else
            {
                return;
            }

            this.UpdateView();
        }

        private void HandleUnadapt(object sender, EventArgs e)
        {
            if (sender == this.buttonUnadaptSig)
            {
                this.Unadapt<SignalDefinition>(this.listViewRefSig, this.listViewSig);
            }
            else if (sender == this.buttonUnadaptPrm)
            {
                this.Unadapt<ParameterDefinition>(this.listViewRefPrm, this.listViewPrm);
            }
            else
            {
                return;
            }

            this.UpdateView();
        }

        /// <summary>
        /// Wired to the ColumnClick events of the four list views.
        /// </summary>
        private void HandleListViewColumnSort(object sender, ColumnClickEventArgs e)
        {
            try
            {
                ListView listView = sender as ListView;
                this.SortListView(e.Column, listView);
            }
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// PreTerm releases the rows and links before the designer components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.PreTerm();

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-created controls. The methods above refer to the four list views and their
        /// buttons by name.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl1;
        private TabPage tabPageSig;
        private TabPage tabPagePrm;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonSkip;
        private SplitContainer splitContainerSig;
        private ListView listViewRefSig;
        private Label labelRefSig;
        private ListView listViewSig;
        private Label labelSig;
        private Button buttonAdaptSig;
        private Button buttonUnadaptSig;
        private ColumnHeader columnHeaderRefSigName;
        private ColumnHeader columnHeaderRefSigPath;
        private ColumnHeader columnHeaderRefSigDataType;
        private ColumnHeader columnHeaderRefSigSize;
        private ColumnHeader columnHeaderRefSigLinkedTo;
        private ColumnHeader columnHeaderSigName;
        private ColumnHeader columnHeaderSigPath;
        private ColumnHeader columnHeaderSigDataType;
        private ColumnHeader columnHeaderSigSize;
        private SplitContainer splitContainerPrm;
        private ListView listViewRefPrm;
        private ColumnHeader columnHeaderRefPrmName;
        private ColumnHeader columnHeaderRefPrmPath;
        private ColumnHeader columnHeaderRefPrmDataType;
        private ColumnHeader columnHeaderRefPrmSize;
        private ColumnHeader columnHeaderRefPrmLinkedTo;
        private Label labelRefPrm;
        private ListView listViewPrm;
        private ColumnHeader columnHeaderPrmName;
        private ColumnHeader columnHeaderPrmPath;
        private ColumnHeader columnHeaderPrmDataType;
        private ColumnHeader columnHeaderPrmSize;
        private Label labelPrm;
        private Button buttonAdaptPrm;
        private Button buttonUnadaptPrm;

        /// <summary>
        /// Designer layout. It builds the two tabs, each with a reference list in Panel1 and a
        /// current list with its Adapt and Unadapt buttons in Panel2, and wires the Click,
        /// ColumnClick and FormClosing handlers. Texts, sizes and positions come from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrokenLinkRepair));
            this.splitContainerSig = new SplitContainer();
            this.listViewRefSig = new ListView();
            this.columnHeaderRefSigName = new ColumnHeader();
            this.columnHeaderRefSigPath = new ColumnHeader();
            this.columnHeaderRefSigDataType = new ColumnHeader();
            this.columnHeaderRefSigSize = new ColumnHeader();
            this.columnHeaderRefSigLinkedTo = new ColumnHeader();
            this.labelRefSig = new Label();
            this.listViewSig = new ListView();
            this.columnHeaderSigName = new ColumnHeader();
            this.columnHeaderSigPath = new ColumnHeader();
            this.columnHeaderSigDataType = new ColumnHeader();
            this.columnHeaderSigSize = new ColumnHeader();
            this.labelSig = new Label();
            this.buttonAdaptSig = new Button();
            this.buttonUnadaptSig = new Button();
            this.splitContainerPrm = new SplitContainer();
            this.listViewRefPrm = new ListView();
            this.columnHeaderRefPrmName = new ColumnHeader();
            this.columnHeaderRefPrmPath = new ColumnHeader();
            this.columnHeaderRefPrmDataType = new ColumnHeader();
            this.columnHeaderRefPrmSize = new ColumnHeader();
            this.columnHeaderRefPrmLinkedTo = new ColumnHeader();
            this.labelRefPrm = new Label();
            this.listViewPrm = new ListView();
            this.columnHeaderPrmName = new ColumnHeader();
            this.columnHeaderPrmPath = new ColumnHeader();
            this.columnHeaderPrmDataType = new ColumnHeader();
            this.columnHeaderPrmSize = new ColumnHeader();
            this.labelPrm = new Label();
            this.buttonAdaptPrm = new Button();
            this.buttonUnadaptPrm = new Button();
            this.tabControl1 = new TabControl();
            this.tabPageSig = new TabPage();
            this.tabPagePrm = new TabPage();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonSkip = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSig)).BeginInit();
            this.splitContainerSig.Panel1.SuspendLayout();
            this.splitContainerSig.Panel2.SuspendLayout();
            this.splitContainerSig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPrm)).BeginInit();
            this.splitContainerPrm.Panel1.SuspendLayout();
            this.splitContainerPrm.Panel2.SuspendLayout();
            this.splitContainerPrm.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageSig.SuspendLayout();
            this.tabPagePrm.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerSig
            // 
            resources.ApplyResources(this.splitContainerSig, "splitContainerSig");
            this.splitContainerSig.Name = "splitContainerSig";
            this.splitContainerSig.Panel1.Controls.Add(this.listViewRefSig);
            this.splitContainerSig.Panel1.Controls.Add(this.labelRefSig);
            this.splitContainerSig.Panel2.Controls.Add(this.listViewSig);
            this.splitContainerSig.Panel2.Controls.Add(this.labelSig);
            this.splitContainerSig.Panel2.Controls.Add(this.buttonAdaptSig);
            this.splitContainerSig.Panel2.Controls.Add(this.buttonUnadaptSig);
            // 
            // listViewRefSig
            // 
            resources.ApplyResources(this.listViewRefSig, "listViewRefSig");
            this.listViewRefSig.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderRefSigName,
                this.columnHeaderRefSigPath,
                this.columnHeaderRefSigDataType,
                this.columnHeaderRefSigSize,
                this.columnHeaderRefSigLinkedTo});
            this.listViewRefSig.FullRowSelect = true;
            this.listViewRefSig.GridLines = true;
            this.listViewRefSig.HideSelection = false;
            this.listViewRefSig.Name = "listViewRefSig";
            this.listViewRefSig.Sorting = SortOrder.Ascending;
            this.listViewRefSig.UseCompatibleStateImageBehavior = false;
            this.listViewRefSig.View = View.Details;
            this.listViewRefSig.ColumnClick += new ColumnClickEventHandler(this.HandleListViewColumnSort);
            this.listViewRefSig.Click += new EventHandler(this.HandleUpdateView);
            resources.ApplyResources(this.columnHeaderRefSigName, "columnHeaderRefSigName");
            resources.ApplyResources(this.columnHeaderRefSigPath, "columnHeaderRefSigPath");
            resources.ApplyResources(this.columnHeaderRefSigDataType, "columnHeaderRefSigDataType");
            resources.ApplyResources(this.columnHeaderRefSigSize, "columnHeaderRefSigSize");
            resources.ApplyResources(this.columnHeaderRefSigLinkedTo, "columnHeaderRefSigLinkedTo");
            // 
            // labelRefSig
            // 
            resources.ApplyResources(this.labelRefSig, "labelRefSig");
            this.labelRefSig.Name = "labelRefSig";
            // 
            // listViewSig
            // 
            resources.ApplyResources(this.listViewSig, "listViewSig");
            this.listViewSig.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderSigName,
                this.columnHeaderSigPath,
                this.columnHeaderSigDataType,
                this.columnHeaderSigSize});
            this.listViewSig.FullRowSelect = true;
            this.listViewSig.GridLines = true;
            this.listViewSig.HideSelection = false;
            this.listViewSig.Name = "listViewSig";
            this.listViewSig.Sorting = SortOrder.Ascending;
            this.listViewSig.UseCompatibleStateImageBehavior = false;
            this.listViewSig.View = View.Details;
            this.listViewSig.ColumnClick += new ColumnClickEventHandler(this.HandleListViewColumnSort);
            this.listViewSig.Click += new EventHandler(this.HandleUpdateView);
            resources.ApplyResources(this.columnHeaderSigName, "columnHeaderSigName");
            resources.ApplyResources(this.columnHeaderSigPath, "columnHeaderSigPath");
            resources.ApplyResources(this.columnHeaderSigDataType, "columnHeaderSigDataType");
            resources.ApplyResources(this.columnHeaderSigSize, "columnHeaderSigSize");
            // 
            // labelSig
            // 
            resources.ApplyResources(this.labelSig, "labelSig");
            this.labelSig.Name = "labelSig";
            // 
            // buttonAdaptSig
            // 
            resources.ApplyResources(this.buttonAdaptSig, "buttonAdaptSig");
            this.buttonAdaptSig.Name = "buttonAdaptSig";
            this.buttonAdaptSig.UseVisualStyleBackColor = true;
            this.buttonAdaptSig.Click += new EventHandler(this.HandleAdapt);
            // 
            // buttonUnadaptSig
            // 
            resources.ApplyResources(this.buttonUnadaptSig, "buttonUnadaptSig");
            this.buttonUnadaptSig.Name = "buttonUnadaptSig";
            this.buttonUnadaptSig.UseVisualStyleBackColor = true;
            this.buttonUnadaptSig.Click += new EventHandler(this.HandleUnadapt);
            // 
            // splitContainerPrm
            // 
            resources.ApplyResources(this.splitContainerPrm, "splitContainerPrm");
            this.splitContainerPrm.Name = "splitContainerPrm";
            this.splitContainerPrm.Panel1.Controls.Add(this.listViewRefPrm);
            this.splitContainerPrm.Panel1.Controls.Add(this.labelRefPrm);
            this.splitContainerPrm.Panel2.Controls.Add(this.listViewPrm);
            this.splitContainerPrm.Panel2.Controls.Add(this.labelPrm);
            this.splitContainerPrm.Panel2.Controls.Add(this.buttonAdaptPrm);
            this.splitContainerPrm.Panel2.Controls.Add(this.buttonUnadaptPrm);
            // 
            // listViewRefPrm
            // 
            resources.ApplyResources(this.listViewRefPrm, "listViewRefPrm");
            this.listViewRefPrm.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderRefPrmName,
                this.columnHeaderRefPrmPath,
                this.columnHeaderRefPrmDataType,
                this.columnHeaderRefPrmSize,
                this.columnHeaderRefPrmLinkedTo});
            this.listViewRefPrm.FullRowSelect = true;
            this.listViewRefPrm.GridLines = true;
            this.listViewRefPrm.HideSelection = false;
            this.listViewRefPrm.Name = "listViewRefPrm";
            this.listViewRefPrm.Sorting = SortOrder.Ascending;
            this.listViewRefPrm.UseCompatibleStateImageBehavior = false;
            this.listViewRefPrm.View = View.Details;
            this.listViewRefPrm.ColumnClick += new ColumnClickEventHandler(this.HandleListViewColumnSort);
            this.listViewRefPrm.Click += new EventHandler(this.HandleUpdateView);
            resources.ApplyResources(this.columnHeaderRefPrmName, "columnHeaderRefPrmName");
            resources.ApplyResources(this.columnHeaderRefPrmPath, "columnHeaderRefPrmPath");
            resources.ApplyResources(this.columnHeaderRefPrmDataType, "columnHeaderRefPrmDataType");
            resources.ApplyResources(this.columnHeaderRefPrmSize, "columnHeaderRefPrmSize");
            resources.ApplyResources(this.columnHeaderRefPrmLinkedTo, "columnHeaderRefPrmLinkedTo");
            // 
            // labelRefPrm
            // 
            resources.ApplyResources(this.labelRefPrm, "labelRefPrm");
            this.labelRefPrm.Name = "labelRefPrm";
            // 
            // listViewPrm
            // 
            resources.ApplyResources(this.listViewPrm, "listViewPrm");
            this.listViewPrm.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderPrmName,
                this.columnHeaderPrmPath,
                this.columnHeaderPrmDataType,
                this.columnHeaderPrmSize});
            this.listViewPrm.FullRowSelect = true;
            this.listViewPrm.GridLines = true;
            this.listViewPrm.HideSelection = false;
            this.listViewPrm.Name = "listViewPrm";
            this.listViewPrm.Sorting = SortOrder.Ascending;
            this.listViewPrm.UseCompatibleStateImageBehavior = false;
            this.listViewPrm.View = View.Details;
            this.listViewPrm.ColumnClick += new ColumnClickEventHandler(this.HandleListViewColumnSort);
            this.listViewPrm.Click += new EventHandler(this.HandleUpdateView);
            resources.ApplyResources(this.columnHeaderPrmName, "columnHeaderPrmName");
            resources.ApplyResources(this.columnHeaderPrmPath, "columnHeaderPrmPath");
            resources.ApplyResources(this.columnHeaderPrmDataType, "columnHeaderPrmDataType");
            resources.ApplyResources(this.columnHeaderPrmSize, "columnHeaderPrmSize");
            // 
            // labelPrm
            // 
            resources.ApplyResources(this.labelPrm, "labelPrm");
            this.labelPrm.Name = "labelPrm";
            // 
            // buttonAdaptPrm
            // 
            resources.ApplyResources(this.buttonAdaptPrm, "buttonAdaptPrm");
            this.buttonAdaptPrm.Name = "buttonAdaptPrm";
            this.buttonAdaptPrm.UseVisualStyleBackColor = true;
            this.buttonAdaptPrm.Click += new EventHandler(this.HandleAdapt);
            // 
            // buttonUnadaptPrm
            // 
            resources.ApplyResources(this.buttonUnadaptPrm, "buttonUnadaptPrm");
            this.buttonUnadaptPrm.Name = "buttonUnadaptPrm";
            this.buttonUnadaptPrm.UseVisualStyleBackColor = true;
            this.buttonUnadaptPrm.Click += new EventHandler(this.HandleUnadapt);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageSig);
            this.tabControl1.Controls.Add(this.tabPagePrm);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Click += new EventHandler(this.HandleUpdateView);
            // 
            // tabPageSig
            // 
            this.tabPageSig.Controls.Add(this.splitContainerSig);
            resources.ApplyResources(this.tabPageSig, "tabPageSig");
            this.tabPageSig.Name = "tabPageSig";
            this.tabPageSig.UseVisualStyleBackColor = true;
            // 
            // tabPagePrm
            // 
            this.tabPagePrm.Controls.Add(this.splitContainerPrm);
            resources.ApplyResources(this.tabPagePrm, "tabPagePrm");
            this.tabPagePrm.Name = "tabPagePrm";
            this.tabPagePrm.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonSkip
            // 
            resources.ApplyResources(this.buttonSkip, "buttonSkip");
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.UseVisualStyleBackColor = true;
            this.buttonSkip.Click += new EventHandler(this.buttonSkip_Click);
            // 
            // BrokenLinkRepair
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonSkip);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl1);
            this.KeyPreview = true;
            this.Name = "BrokenLinkRepair";
            this.ShowIcon = false;
            this.FormClosing += new FormClosingEventHandler(this.BrokenLinkRepair_FormClosing);
            this.splitContainerSig.Panel1.ResumeLayout(false);
            this.splitContainerSig.Panel1.PerformLayout();
            this.splitContainerSig.Panel2.ResumeLayout(false);
            this.splitContainerSig.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSig)).EndInit();
            this.splitContainerSig.ResumeLayout(false);
            this.splitContainerPrm.Panel1.ResumeLayout(false);
            this.splitContainerPrm.Panel1.PerformLayout();
            this.splitContainerPrm.Panel2.ResumeLayout(false);
            this.splitContainerPrm.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPrm)).EndInit();
            this.splitContainerPrm.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageSig.ResumeLayout(false);
            this.tabPagePrm.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

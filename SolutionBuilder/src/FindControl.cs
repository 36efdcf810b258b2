/*
 * Collects search criteria and runs Solution.Find on a background worker, then lists the found
 * items in the grid. The criteria are the find type, the search text, the whole-word flag, the
 * file-type filter and the channel lookup fields. The same worker and the shared _Params and
 * _Found also carry out a rename once ReplaceText is set, so every run starts only while the
 * worker is idle. Double-clicking a result opens it in the main form's editor. The checked
 * file-type filter is written to the INI file and restored on the next construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Console.Shared;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SolutionData;
using PropertyManager = Console.Shared.PropertyManager;

namespace SolutionBuilder {
   public partial class FindControl : UserControl {
      /// <summary>
      /// Pairs a find type with its display text; the combo shows the ToString result, so the
      /// caption appears while the enum value travels with the selection.
      /// </summary>
      public class FindTypeItem {
         public PropertyManager.FindTypeEnum FindType;
         string _Text;

         public FindTypeItem(PropertyManager.FindTypeEnum FindType, string Text) {
            this.FindType = FindType;
            _Text = Text;
         }

         public override string ToString() {
            return _Text;
         }
      }

      // data
      FindParams _Params = new FindParams();

      // found items
      List<FindItem> _Found = new List<FindItem>();

      /// <summary>
      /// The combo gets Text first, so index 0 selects plain text search by default.
      /// </summary>
      public FindControl() {
         InitializeComponent();

         btnFind.Text = Resources.FIND;

         comboType.Properties.Items.Add(new FindTypeItem(PropertyManager.FindTypeEnum.Text, Resources.FIND_TEXT));
         comboType.Properties.Items.Add(new FindTypeItem(PropertyManager.FindTypeEnum.Invalid, Resources.FIND_INVALID));
         comboType.SelectedIndex = 0;

         gridView1.IndicatorWidth = 18;
         gridView1.CustomDrawRowIndicator += GridView1_CustomDrawRowIndicator;

         cboFileTypeFilter.Properties.Items.Add("*.ary", "Arrays (*.ary)");
         cboFileTypeFilter.Properties.Items.Add("*.dat", "Calculation Files (*.dat)");
         cboFileTypeFilter.Properties.Items.Add("logsetup.dat", "Data Logs (logsetup.dat)");
         cboFileTypeFilter.Properties.Items.Add("*.dqg", "Data Quality Groups (*.dqg)");
         // The *.fil entry is added exactly once: here as Databases, or further down as Parameters
         // when IsBRIRIBEX is set.
         if(!Solution.IsBRIRIBEX) {
            cboFileTypeFilter.Properties.Items.Add("*.fil", "Databases (*.fil)");
         }
         cboFileTypeFilter.Properties.Items.Add("intervar.dat", "Intervars (intervar.dat)");
         cboFileTypeFilter.Properties.Items.Add("*.layout", "Layouts (*.layout)");
         cboFileTypeFilter.Properties.Items.Add("*.lim", "Limit Files (*.lim)");
         cboFileTypeFilter.Properties.Items.Add("*.lol", "Log Order Lists (*.lol)");
         cboFileTypeFilter.Properties.Items.Add("*.2dt", "Map Tables (*.2dt)");
         cboFileTypeFilter.Properties.Items.Add("*.msf", "Master Schedules (*.msf)");
         if(Solution.IsBRIRIBEX) {
            cboFileTypeFilter.Properties.Items.Add("*.fil", "Parameters (*.fil)");
         }
         cboFileTypeFilter.Properties.Items.Add("*.pkl", "Picklists (*.pkl)");
         cboFileTypeFilter.Properties.Items.Add("*.py", "Python Scripts (*.py)");
         cboFileTypeFilter.Properties.Items.Add("*.sc2", "Schedules (*.sc2)");
         cboFileTypeFilter.Properties.Items.Add("*.dco", "Set Value Tables (*.dco)");
         cboFileTypeFilter.Properties.Items.Add("*.eos", "Step Conditions (*.eos)");
         cboFileTypeFilter.Properties.Items.Add("*.tsc", "Test Procedures (*.tsc)");
         cboFileTypeFilter.Properties.Items.Add("*.uvl", "User Variable List (*.uvl)");

         cboFileTypeFilter.Properties.ShowToolTipForTrimmedText = DevExpress.Utils.DefaultBoolean.True;

         // calculate text
         cboFileTypeFilter.CustomDisplayText += CboFileTypeFilter_CustomDisplayText;

         // read previous value from ini
         string PrevValue = INI.Read("SBFindFileTypeFilter");
         // Restore is a substring test on the saved comma-joined text. For example, saved
         // "*.ary,*.py" checks those two items. An empty saved value leaves everything unchecked.
         if(PrevValue.Length > 0) {
            foreach(CheckedListBoxItem item in cboFileTypeFilter.Properties.Items) {
               if(PrevValue.IndexOf(item.Value.ToString()) != -1) {
                  item.CheckState = CheckState.Checked;
               }
            }
         }
      }

      /// <summary>
      /// Joins the values of the checked items with commas, e.g. "*.ary" and "*.py" give
      /// "*.ary,*.py", or "" when none are checked. The INI value is rewritten every time this
      /// display text is computed.
      /// </summary>
      private void CboFileTypeFilter_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
         string Display = "";
         foreach(CheckedListBoxItem item in cboFileTypeFilter.Properties.Items) {
            if(item.CheckState == CheckState.Checked) {
               Display += item.Value + ",";
            }
         }

         // remove last comma
         if(Display.Length > 0) {
            Display = Display.Substring(0, Display.Length - 1);
         }
         e.DisplayText = Display;

         // save last filter in ini
         INI.Write(null, "SBFindFileTypeFilter", Display);
      }

      /// <summary>
      /// Negative row handles include the header's indicator cell, which shows "*" once the last
      /// run counted any exceptions.
      /// </summary>
      private void GridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e) {
         if(e.RowHandle < 0 && _Params.NumExceptions > 0) {
            e.Info.DisplayText = "*";
         }
      }

      /// <summary>
      /// Takes the selected combo item's type and upgrades Text to WholeWord when the whole-word
      /// box is checked. Invalid passes through unchanged.
      /// </summary>
      PropertyManager.FindTypeEnum FindType {
         get {
            PropertyManager.FindTypeEnum Result = (comboType.SelectedItem as FindTypeItem).FindType;
            if(PropertyManager.FindTypeEnum.Text == Result && btnWholeWord.Checked) {
               Result = PropertyManager.FindTypeEnum.WholeWord;
            }
            return Result;
         }
      }

      /// <summary>
      /// Null or empty names are ignored. Setting the text raises EditValueChanged, which refreshes
      /// the channel fields and hides Rename before the search starts.
      /// </summary>
      public void SetChanName(string ChanName) {
         if(string.IsNullOrEmpty(ChanName)) {
            return;
         }

         editText.Text = ChanName;
         // do a search
         btnFind.PerformClick();
      }

      /// <summary>
      /// Find doubles as Cancel. While the worker is busy a click only sets Cancel. Cancel stays
      /// true until RunWorkerCompleted clears it, so clicks in between do nothing.
      /// </summary>
      private void btnFind_Click(object sender, EventArgs e) {
         if(workerFind.IsBusy) {
            _Params.Cancel = true;
            return;
         }
         if(_Params.Cancel) {
            return;
         }

         _Params.FindType = FindType;

         _Params.SearchText.Clear();
         _Params.AddSearchText(editText.Text);
         _Params.AddSearchText(editChannelName.Text);
         _Params.AddSearchText(editCustomerName.Text);
         _Params.AddSearchText(editModuleName.Text);
         _Params.Owner = this;
         // Cleared so a name from an earlier rename does not carry into this run.
         _Params.ReplaceText = null;

         _Params.NumExceptions = 0;

         _Params.SearchFileTypeFilter = cboFileTypeFilter.Text.ToLower();

         // Text and WholeWord need something to search for; an Invalid search proceeds even with
         // no search text.
         if(_Params.SearchText.Count == 0) {
            if(_Params.FindType == PropertyManager.FindTypeEnum.Text) {
               return;
            }

            if(_Params.FindType == PropertyManager.FindTypeEnum.WholeWord) {
               return;
            }
         }

         // _Found is handed to Solution.Find in DoWork, so it is emptied and the grid refreshed
         // here, on the UI thread, before the worker starts.
         _Found.Clear();
         gridControl1.RefreshDataSource();

         btnFind.Text = Resources.FINDING;
         labelResults.Text = "";
         UpdateReplaceFields();
         Refresh();

         // DoEvents lets the cleared grid, the label and the button caption repaint before the
         // worker starts.
         Cursor.Current = Cursors.WaitCursor;
         Application.DoEvents();

         workerFind.RunWorkerAsync();
      }

      private void btnReplace_Click(object sender, EventArgs e) {
         // A rename may still be running; the button stays visible then, so the click is ignored.
         if(workerFind.IsBusy) {
            return;
         }
         // The rename reuses the search text, type and filter left in _Params by the last Find;
         // only ReplaceText and ReplaceCount change.
         string NewName = editReplace.Text.Trim();

         // validate
         if(RDB.IsValidChanName(NewName) != RDB.ValidChanNameResult.Valid) {
            MsgBox.Show(String.Format(Resources.ERR_REPLACE_INVALID, NewName), MessageBoxButtons.OK);
            return;
         }

         short fileHandle = 0;
         int Offset = 0;
         // RDBGetHandle returning 0 means the name already exists, and a rename onto an existing
         // channel is refused.
         if(RDB.RDBGetHandle(NewName, "Channel Name", ref fileHandle, ref Offset) == 0) { // 0 means found
            MsgBox.Show(String.Format(Resources.ERR_REPLACE_EXISTS, NewName), MessageBoxButtons.OK);
            return;
         }

         // reset
         _Params.ReplaceCount = 0;
         _Params.ReplaceText = NewName;

         Cursor.Current = Cursors.WaitCursor;
         Application.DoEvents();
         // The worker is idle here; IsBusy is checked at the start of this handler.
         workerFind.RunWorkerAsync();
      }

      private void comboType_SelectedIndexChanged(object sender, EventArgs e) {
         bool ShowText = PropertyManager.FindTypeEnum.Text == FindType;
         editText.Properties.ReadOnly = !ShowText;
         editText.Enabled = ShowText;
         btnChannel.Enabled = ShowText;
         btnWholeWord.Enabled = ShowText;
      }

      /// <summary>
      /// Runs off the UI thread; while it runs, _Params and _Found belong to Solution.Find.
      /// </summary>
      private void workerFind_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
         Solution.Find(_Params, _Found);
      }

      /// <summary>
      /// BackgroundWorker raises this on the UI thread, so the controls can be updated directly.
      /// </summary>
      private void workerFind_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
         Cursor.Current = Cursors.Default;

         // Reset here so the next Find click starts a search instead of being ignored.
         _Params.Cancel = false;

         string Text = "";
         // After a rename the old results are cleared and only the count is reported, leaving the
         // label empty. For a find, exactly 1 uses the singular text; every other count, 0
         // included, is formatted into FIND_RESULTS2.
         if(_Params.IsReplacing) {
            _Found.Clear();

            MsgBox.Show(String.Format(Resources.REPLACE_RESULTS, _Params.ReplaceCount), MessageBoxButtons.OK);
         } else if(1 == _Found.Count) {
            Text = Resources.FIND_RESULTS1;
         } else {
            Text = String.Format(Resources.FIND_RESULTS2, _Found.Count);
         }
         labelResults.Text = Text;

         btnFind.Text = Resources.FIND;

         gridControl1.DataSource = _Found;
         gridControl1.RefreshDataSource();

         // After a rename the fields are hidden; after a find, null lets UpdateReplaceFields
         // decide from the results.
         UpdateReplaceFields(_Params.IsReplacing ? false : (bool?)null);

         Refresh();
      }

      /// <summary>
      /// Rename is hidden on every edit, so it can only follow a search for the text currently
      /// shown.
      /// </summary>
      private void editText_EditValueChanged(object sender, EventArgs e) {
         UpdateChannelFields();
         // hide Replace
         UpdateReplaceFields(false);
      }

      /// <summary>
      /// Looks up three properties of the trimmed text through one shared builder. Each field shows
      /// what RDBGetHandleRead leaves in it for that property.
      /// </summary>
      private void UpdateChannelFields() {
         string Name = editText.Text.Trim();
         StringBuilder sb = new StringBuilder(256);
         RDB.RDBGetHandleRead(Name, "Channel Name", sb);
         editChannelName.Text = sb.ToString();
         RDB.RDBGetHandleRead(Name, "Customer Name", sb);
         editCustomerName.Text = sb.ToString();
         RDB.RDBGetHandleRead(Name, "Module Name", sb);
         editModuleName.Text = sb.ToString();
      }

      /// <summary>
      /// True only when the read returns 0 and the UserValueEntry bit is set in the flag. The float
      /// is truncated to int before masking, so a stored 3.0 is tested as 3.
      /// </summary>
      bool IsUserDefined(string Name) {
         float flag = 0;
         return 0 == RDB.RDBGetHandleRead(Name, "User Defined1", ref flag) && ((int)RDB.ChannelProperty.UserValueEntry == ((int)flag & (int)RDB.ChannelProperty.UserValueEntry));
      }

      /// <summary>
      /// An explicit Show wins. With null, Rename is shown only when results exist and the current
      /// text names a user-defined channel.
      /// </summary>
      private void UpdateReplaceFields(bool? Show = null) {
         string Text = editText.Text.Trim();
         bool b = Show.HasValue ? Show.Value : (null != _Found && _Found.Count > 0 && IsUserDefined(Text));
         labelReplace.Visible = b;
         editReplace.Visible = b;
         editReplace.Enabled = b;
         btnReplace.Visible = b;
         btnReplace.Enabled = b;
         labelReplaceNote.Visible = b;
      }

      private void btnChannel_Click(object sender, EventArgs e) {
         StringBuilder sb = new StringBuilder(256);
         // The current text seeds the picker, and the length passed is one below capacity. A
         // return of 1 is the only result taken as a choice.
         int nRet = Displays.SelectChannelNameEx(editText.Text, sb, sb.Capacity - 1, 0, Solution.IsBRIRIBEX, "");
         if(1 == nRet) {
            editText.Text = sb.ToString();
            UpdateChannelFields();
         }
      }

      /// <summary>
      /// Converts the mouse position to grid coordinates and ignores hits that are invalid, outside
      /// any column or on no row. Only rows holding a FindItem open, and only when a current
      /// MainForm exists.
      /// </summary>
      private void gridView1_DoubleClick(object sender, EventArgs e) {
         Point point = gridControl1.PointToClient(Control.MousePosition);
         GridHitInfo hi = gridView1.CalcHitInfo(point);
         if(!hi.IsValid) {
            return;
         }
         if(null == hi.Column) {
            return;
         }
         if(hi.RowHandle == GridControl.InvalidRowHandle) {
            return;
         }
         FindItem EditItem = gridView1.GetRow(hi.RowHandle) as FindItem;
         if(null == EditItem) {
            return;
         }
         MainForm ft = MainForm.CurrentForm;
         if(null != ft) {
            ft.ShowEditor(EditItem);
         }
      }
   }
}

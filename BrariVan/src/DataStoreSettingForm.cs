/*
 * Edits a set of data store settings keyed by integer ID in a modal dialog. Init copies the
 * settings of a DataStoreConfig into m_idList, and the form's Load handler fills the ID list view
 * from it and selects the first entry. Each selection change calls SetDataSource, which binds the
 * chosen DataStoreSetting object to m_LogFileBindingSource, so the detail controls edit that
 * object in place. Edits raise m_dirty through SetDirty, except while m_suspendDirty is set during
 * a rebind. On closing, a dirty form prompts and an OK result must pass ErrorCheck, and GetResult
 * then builds a new config from the dictionary values; Init has to run before the form is shown.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Model;

namespace BrariVan
{
    /// <summary>
    /// データロギング設定のフォーム
    /// </summary>
    public partial class DataStoreSettingForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataStoreSettingForm()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="dataStoreConfig">設定値</param>
        /// <returns>true:エラー</returns>
        public bool Init(DataStoreConfig dataStoreConfig)
        {
            bool result = false;
            // A null config is reported as an error (true), and m_idList is left unassigned.
            if (dataStoreConfig == null)
            {
                return true;
            }
            this.m_idList = new System.Collections.Generic.Dictionary<int, DataStoreSetting> ();
            // Duplicate IDs keep the first setting; for input IDs 3, 5, 3 the dictionary holds the
            // first 3 and the 5. The stored objects are the caller's own instances, so edits made
            // through the binding change them directly.
            foreach(DataStoreSetting data in dataStoreConfig.DataStoreSettingList )
            {
                if (!m_idList.ContainsKey(data.ID))
                {
                    m_idList.Add(data.ID, data);
                }
            }
            return result;
        }

        /// <summary>
        /// 結果を取得する
        /// </summary>
        /// <returns>設定</returns>
        public DataStoreConfig GetResult()
        {
            // The list is rebuilt from the dictionary values, so renamed, added and deleted
            // entries are all reflected, each under its current ID property.
            DataStoreConfig result = new DataStoreConfig();
            foreach (DataStoreSetting data in m_idList.Values)
            {
                result.DataStoreSettingList.Add(data);
            }
            return result;
        }
        /// <summary>
        /// コントロールの初期化
        /// </summary>
        private void InitControl()
        {
            // Assigning the sorter makes later Sort calls, including the one queued after an ID
            // rename, order items with this comparer.
            m_idListView.ListViewItemSorter = new ListViewItemComparer();
            m_idListView.SuspendLayout();
            if (m_idListView.Columns.Count > 0)
            {
                // Stretches the single ID column across the whole client width.
                m_idListView.Columns[0].Width = m_idListView.ClientSize.Width;
            }
            if (m_idList != null)
            {
                foreach (DataStoreSetting data in m_idList.Values)
                {
                    // The item text is the decimal ID, and every other handler recovers the key
                    // with int.Parse on this text, so it must stay numeric.
                    var lvi = new ListViewItem(data.ID.ToString());
                    m_idListView.Items.Add(lvi);
                }
            }
            m_idListView.ResumeLayout();
        }

        /// <summary>
        /// フォームロード
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void DataStoreSettingForm_Load(object sender, EventArgs e)
        {
            InitControl();
            // Selecting the first item raises ItemSelectionChanged, which binds that setting and
            // enables the details; with no items the detail panel is disabled.
            if (m_idListView.Items.Count > 0)
            {
                m_idListView.Items[0].Selected = true;
            }
            else
            {
                DetailEnable(false);
            }
        }

        /// <summary>
        /// このフォームが閉じられるときのイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">フォームイベント</param>
        private void DataStoreSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Moving focus to the OK button makes the control being edited run its Validating
            // handler and commit its value to the bound setting before m_dirty is read.
            m_okButton.Focus();

            // Yes turns the close into OK (and so into validation), Cancel keeps the form open,
            // and No closes with DialogResult.No.
            if (m_dirty)
            {
                DialogResult result = MessageBox.Show("Do you want to save the change?", "Data Store Setting", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else
                {
                    this.DialogResult = DialogResult.No;
                }
            }
            // Only an OK result is checked; if any rule fails, the close is cancelled and the user
            // stays in the dialog.
            if (this.DialogResult == DialogResult.OK && this.ErrorCheck(this.m_idList))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// DataSourceのセット
        /// </summary>
        /// <param name="bufID">コレクションID</param>
        private void SetDataSource(int bufID)
        {
            try
            {
                // Replacing the DataSource raises CurrentItemChanged, and the flag keeps that from
                // counting as a user edit; finally clears it even if binding throws.
                m_suspendDirty = true;
                // Valid IDs start at 1, so the -1 passed on deselection lands here and binds a
                // fresh DataStoreSetting that is not stored in m_idList.
                if (bufID > 0)
                {
                    DataStoreSetting setting;
                    // An ID missing from the dictionary leaves the previous binding and
                    // m_currSetting unchanged.
                    if (this.m_idList.TryGetValue(bufID, out setting))
                    {
                        // m_currSetting is set before the rebind, so CheckedChanged handlers
                        // raised while the controls refresh already see the new setting.
                        this.m_currSetting = setting;
                        this.m_LogFileBindingSource.DataSource = setting;
                        // Forces every bound control to reread its value from the newly bound
                        // object.
                        this.m_LogFileBindingSource.ResetBindings(false);
                    }
                }
                else
                {
                    this.m_currSetting = null;
                    this.m_LogFileBindingSource.DataSource = new DataStoreSetting();
                }
            }
            catch
            {
            }
            finally
            {
                m_suspendDirty = false;
            }
        }

        /// <summary>
        /// OKボタン点イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_okButton_Click(object sender, EventArgs e)
        {
            // A dirty form closes with OK and goes through validation; an unchanged one closes
            // with Ignore, which skips both the save prompt and ErrorCheck.
            if (m_dirty)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Ignore;
            }
        }

        /// <summary>
        /// エラーチェック
        /// </summary>
        /// <param name="idList">定義</param>
        /// <returns>true:問題あり　false:問題なし</returns>
        private bool ErrorCheck(System.Collections.Generic.Dictionary<int, DataStoreSetting> idList)
        {
            // Stops at the first monitored setting with empty ChannelNames; otherwise counts
            // monitored settings, so exactly 10 passes and 11 fails.
            var result = false;
            int cMonitor = 0;
            foreach (DataStoreSetting data in idList.Values)
            {
                if (data.MonitorFlag)
                {
                    if (string.IsNullOrEmpty(data.ChannelNames))
                    {
                        MessageBox.Show(string.Format("Cannot leave channel names empty.{0} Please specify chanenl names. ID = {1}", Environment.NewLine, data.ID),
                            this.Text, MessageBoxButtons.OK);
                        return true;
                    }
                    cMonitor++;
                }
            }
            if (cMonitor > 10)
            {
                MessageBox.Show(string.Format("Cannot enable monitor more than {0}.{1}Please reduce the number of monitor enable.", 10, Environment.NewLine),
                    this.Text, MessageBoxButtons.OK);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// キャンセルボタンを押されたとき
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_cancelButton_Click(object sender, EventArgs e)
        {
            // Closing still runs FormClosing, so a dirty form asks about saving, and answering Yes
            // turns the cancel into OK.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 選択状態が変わったとき
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_idListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                var wk = sender as ListView;
                // A change of selection raises this twice: the old item's deselection binds a
                // blank setting and disables details, then the new item's selection binds its
                // setting and enables them.
                if (e.IsSelected)
                {
                    var ListViewItem = wk.Items[e.ItemIndex];
                    this.SetDataSource(int.Parse(ListViewItem.Text));
                    DetailEnable(true);
                }
                else
                {
                    this.SetDataSource(-1);
                    DetailEnable(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ラベル編集後
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_idListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            try
            {
                // A null label means the edit ended without new text, and the item keeps its old
                // ID.
                if (e.Label == null)
                {
                    return;
                }
                int modified_id;
                if (int.TryParse(e.Label, out modified_id))
                {
                    // Accepted IDs run from 1 to 32767 inclusive; 0 or 40000 is refused and the
                    // label reverts.
                    if (modified_id < k_minID || k_maxID < modified_id)
                    {
                        MessageBox.Show(string.Format("The ID has to be more than {0} and less than {1}. Please assign other ID", k_minID, k_maxID), "Data Store Setting");
                        e.CancelEdit = true;
                        return;
                    }
                    int org_id = int.Parse(m_idListView.Items[e.Item].Text);
                    // Text that parses to the current ID, such as "05" for 5, is treated as no
                    // change and the label reverts to the old text.
                    if (org_id == modified_id)
                    {
                        e.CancelEdit = true;
                        return;
                    }
                    // Refusing an ID already in use keeps dictionary keys unique.
                    if (m_idList.ContainsKey(modified_id))
                    {
                        MessageBox.Show("The ID has already existed in this setting. Please assign other ID", "Data Store Setting");
                        e.CancelEdit = true;
                        return;
                    }
                    // Re-keys the setting: the entry leaves the old key, its ID property is
                    // updated, and it is stored under the new key, so renaming 3 to 7 moves the
                    // object from key 3 to key 7.
                    DataStoreSetting move_data = m_idList[org_id];
                    m_idList.Remove(org_id);
                    move_data.ID = modified_id;
                    m_idList.Add(modified_id, move_data);
                    SetDirty();
                    // The new label is only written to the item after this handler returns, so
                    // sorting is queued with BeginInvoke to run once the item text has changed.
                    m_idListView.BeginInvoke(new MethodInvoker(this.m_idListView.Sort));
                }
                else
                {
                    MessageBox.Show("The ID has to be numeric value. Please assign other ID", "Data Store Setting");
                    e.CancelEdit = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// コレクション設定の詳細設定のEnable変更
        /// </summary>
        /// <param name="enable">Enable状態</param>
        private void DetailEnable(bool enable)
        {
            // Enables or disables the whole detail panel at once through its layout item.
            layoutControlItem4.Enabled = enable;
        }

        /// <summary>
        /// グループの有効状態設定
        /// </summary>
        /// <param name="enable">trueにすると　false:常に無効</param>
        private void GroupEnable(bool enable)
        {
            // groupBox1 (format choice) and groupBox8 (monitor settings) are not included, so they
            // stay usable whatever format is chosen.
            groupBox2.Enabled = enable;
            groupBox3.Enabled = enable;
            groupBox4.Enabled = enable;
            groupBox5.Enabled = enable;
            groupBox6.Enabled = enable;
            groupBox7.Enabled = enable;
        }

        /// <summary>
        /// データストアが編集されたイベント
        /// </summary>
        private void SetDirty()
        {
            // Changes made while a setting is being rebound are ignored, so only edits made by the
            // user mark the form dirty.
            if (!m_suspendDirty)
            {
                m_dirty = true;
            }
        }

        /// <summary>
        /// データストア設定の追加ボタンの動作
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_addButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The search starts just after the selected ID, or at 1 when nothing is selected;
                // with IDs 1, 2 and 4, selecting 1 yields 3, while selecting 4 yields 5.
                int lastID = 0;
                if (m_idListView.SelectedItems != null && m_idListView.SelectedItems.Count > 0)
                {
                    lastID = int.Parse(m_idListView.SelectedItems[0].Text);
                }
                for (int i = lastID + 1; i <= k_maxID; ++i)
                {
                    if (!m_idList.ContainsKey(i))
                    {
                        lastID = i;
                        break;
                    }
                }

                // lastID stays 0 only when nothing is selected and every ID from 1 to 32767 is
                // taken.
                if (lastID < 1)
                {
                    // 追加できるIDがない
                    return;
                }

                DataStoreSetting item = new DataStoreSetting
                {
                    ID = lastID
                };
                // The setting is stored before the list item is added, because selecting the item
                // at once raises the selection handler, which looks the ID up in m_idList.
                m_idList.Add(lastID, item);
                // リストビューにアイテムを追加して選択する
                this.m_idListView.Items.Add(lastID.ToString()).Selected = true;
                SetDirty();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// データストア設定の削除ボタンの動作
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                // MultiSelect is off, so at most one item is selected; the setting leaves the
                // dictionary and the list together.
                var collection = m_idListView.SelectedItems;
                if (collection != null && collection.Count > 0)
                {
                    var lvw = collection[0];
                    int id = int.Parse(lvw.Text);
                    m_idList.Remove(id);
                    this.m_idListView.Items.Remove(lvw);
                    SetDirty();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// すべて削除ボタン
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_deleteAllButton_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty list returns without asking.
                if (m_idListView.Items.Count < 1)
                {
                    return;
                }
                if (MessageBox.Show("Would you like to delete all items?", "Data Store Setting", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Deselecting first raises the selection handler, which binds a blank setting
                    // and disables the details before the items vanish.
                    if (m_idListView.SelectedItems != null && m_idListView.SelectedItems.Count > 0)
                    {
                        m_idListView.SelectedItems[0].Selected = false;
                    }
                    this.m_idListView.Items.Clear();
                    // The view and the dictionary are cleared together so they keep holding the
                    // same IDs.
                    this.m_idList.Clear();
                    SetDirty();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 編集ボタン
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_changeIDButton_Click(object sender, EventArgs e)
        {
            try
            {
                // 一つでも要素があれば、変更可能
                if (m_idListView.Items.Count > 0)
                {
                    // BeginEdit starts an in-place label edit whose outcome is handled by
                    // M_idListView_AfterLabelEdit.
                    var collection = m_idListView.SelectedItems;
                    if (collection != null)
                    {
                        collection[0].BeginEdit();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 出力フォーマットラジオボタン点滅イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void RadioFileFormat_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Switching formats raises this for the button being cleared and the button being
                // set; only the newly checked one is handled.
                var wk = sender as RadioButton;
                if (!wk.Checked)
                {
                    // オフになる方のイベント、無視する
                    return;
                }
                // Groups start disabled and each format enables its own: CSV enables 2, 3, 4 and
                // 6, DAT adds 7, BIN only 2 and 4, and None leaves all six off.
                this.GroupEnable(false);

                if (wk == m_csvRadioButton)
                {
                    groupBox2.Enabled = true;
                    groupBox3.Enabled = true;
                    groupBox6.Enabled = true;
                    groupBox4.Enabled = true;
                    // Division settings are available only when radioButton6, bound to AppendMode,
                    // is checked.
                    groupBox5.Enabled = radioButton6.Checked;
                }
                else if (wk == m_datRadioButton)
                {
                    groupBox2.Enabled = true;
                    groupBox3.Enabled = true;
                    groupBox6.Enabled = true;
                    groupBox4.Enabled = true;
                    groupBox5.Enabled = radioButton6.Checked;
                    groupBox7.Enabled = true;
                }
                else if (wk == m_binRadioButton)
                {
                    groupBox2.Enabled = true;
                    groupBox4.Enabled = true;
                }
                if (m_currSetting != null)
                {
                    // The format is read back from the radios; the form is marked dirty only when
                    // it differs from the stored one, so a rebind that sets the same radio does
                    // not count as an edit.
                    DataStoreFileFormatEnum format = this.GetDataFileFormat();
                    if (m_currSetting.DataStoreFileFormat != format)
                    {
                        SetDirty();
                    }
                    m_currSetting.DataStoreFileFormat = format;
                    // After storing the new format, the log file extension is changed to match it.
                    this.ChangeFileExtension(format);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 保存モードラジオボタン変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void RadioSaveMode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_currSetting != null)
                {
                    // Division settings apply only to CSV or DAT in append mode; for None, BIN or
                    // no selected setting the group stays disabled.
                    if (m_currSetting.DataStoreFileFormat == DataStoreFileFormatEnum.None || m_currSetting.DataStoreFileFormat == DataStoreFileFormatEnum.Bin)
                    {
                        groupBox5.Enabled = false;
                    }
                    else
                    {
                        groupBox5.Enabled = radioButton6.Checked;
                    }
                }
                else
                {
                    groupBox5.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ヘッダファイル　ON/OFFイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_headerFlagCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Rebinding sets Checked from the setting, so the header path controls follow the
            // stored flag as well as user clicks.
            m_headerPanel.Enabled = m_headerFlagCheckBox.Checked;
        }

        /// <summary>
        /// ログファイル分割　ON/OFFイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_divisionFlagCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The line count can be edited only while division is switched on.
            m_divisionNumUpDown.Enabled= m_divisionFlagCheckBox.Checked;
        }

        /// <summary>
        /// モニタ機能　ON/OFFイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_monitorFlagCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Buffer size, interval and channel names can be edited only while monitoring is on.
            m_moniBufferPanel.Enabled = m_monitorFlagCheckBox.Checked;
        }

        /// <summary>
        /// DataSource更新時のイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_LogFileBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Any change to the bound setting's values marks the form dirty unless a rebind is in
            // progress.
            SetDirty();
        }

        /// <summary>
        /// ログファイルを選択するボタンが押された時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_logFileSelectButton_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty log path falls back to the "$DATADIR\\" macro, and either path goes
                // through FileUtility.GetiTestMacroAbsolutePath before it is split for the dialog.
                string currentPath = m_currSetting.LogFilePath;

                if (string.IsNullOrEmpty(currentPath))
                {
                    currentPath = "$DATADIR\\";
                }

                currentPath = FileUtility.GetiTestMacroAbsolutePath(currentPath);
                string init_path = string.Empty;    // 初期パス
                string init_file_name = string.Empty;    // 初期ファイル名

                // ファイル名のみ、もしくは不適切なパスを設定した場合、グレイアウトになってしまい、ファイルを選択できなくなる
                try
                {
                    // A path the framework rejects throws ArgumentException here; the dialog then
                    // opens with whatever was obtained before the exception.
                    init_file_name = Path.GetFileName(currentPath);
                    init_path = Path.GetDirectoryName(currentPath);
                }
                catch (ArgumentException)
                {
                }

                // The filter shows the current format's extension; for None GetLogExtension
                // returns an empty string, so the first filter entry becomes "(*) | *".
                DataStoreFileFormatEnum format = this.GetDataFileFormat();

                var dlg = new SaveFileDialog
                {
                    InitialDirectory = init_path,
                    FileName = init_file_name,
                    Filter = string.Format("Datalog File(*{0}) | *{0}| All Files(*.*)|*.*", GetLogExtension(format)),
                    Title = "Select file"
                };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Focusing the text box and then the button makes the text box run its
                    // Validating handler, so the chosen path is checked, rewritten and committed
                    // like typed input.
                    this.m_dataLogFilePathTextBox.Text = dlg.FileName;
                    this.m_dataLogFilePathTextBox.Focus();
                    this.m_logFileSelectButton.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ヘッダファイルを選択するボタンが押された時
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント</param>
        private void M_headerFileSelectButton_Click(object sender, EventArgs e)
        {
            try
            {
                string currentPath = m_currSetting.HeaderFilePath;

                // The header path also falls back to "$DATADIR\\" when the named file does not
                // exist.
                if (string.IsNullOrEmpty(currentPath) || !File.Exists(currentPath))
                {
                    currentPath = "$DATADIR\\";
                }

                currentPath = FileUtility.GetiTestMacroAbsolutePath(currentPath);
                string init_path = string.Empty;    // 初期パス
                string init_file_name = string.Empty;    // 初期ファイル名

                // ファイル名のみ、もしくは不適切なパスを設定した場合、グレイアウトになってしまい、ファイルを選択できなくなる
                try
                {
                    init_file_name = Path.GetFileName(currentPath);
                    init_path = Path.GetDirectoryName(currentPath);
                }
                catch (ArgumentException)
                {
                }

                var dlg = new OpenFileDialog
                {
                    InitialDirectory = init_path,
                    FileName = init_file_name,
                    Filter = string.Format("Header File(*.txt,*.csv,*.uvl)|*.txt;*.csv;*.uvl"),
                };

                // The dialog is shown with this form as owner; a chosen file is committed through
                // the same focus sequence as the log path.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.m_headerFilePathTextBox.Text = dlg.FileName;
                    this.m_headerFilePathTextBox.Focus();
                    this.m_headerFileSelectButton.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ラジオボタンから出力フォーマットを取得
        /// </summary>
        /// <returns>データファイルフォーマット</returns>
        private DataStoreFileFormatEnum GetDataFileFormat()
        {
            // None is returned when no format radio is checked.
            DataStoreFileFormatEnum format= DataStoreFileFormatEnum.None;

            if (this.m_csvRadioButton.Checked)
            {
                format = DataStoreFileFormatEnum.Csv;
            }
            else if (this.m_datRadioButton.Checked)
            {
                format = DataStoreFileFormatEnum.Dat;
            }
            else if (this.m_binRadioButton.Checked)
            {
                format = DataStoreFileFormatEnum.Bin;
            }
            return format;
        }

        /// <summary>
        /// ファイルフォーマットに合わせて、拡張子を設定する
        /// </summary>
        /// <param name="fileFormat">現在の出力フォーマット</param>
        private void ChangeFileExtension(DataStoreFileFormatEnum fileFormat)
        {
            string currentPath = m_currSetting.LogFilePath;
            string desiredExtension= string.Empty;
            // A path with no extension is left unchanged, and so is the None format; switching
            // "data.csv" to BIN gives "data.bdf".
            string currentExtension = FileUtility.GetExtension(currentPath);

            if(string.IsNullOrEmpty(currentExtension))
            {
                return;
            }

            switch (fileFormat)
            {
                case DataStoreFileFormatEnum.Csv:
                    desiredExtension = ".csv";
                    break;
                case DataStoreFileFormatEnum.Dat:
                    desiredExtension = ".dat";
                    break;
                case DataStoreFileFormatEnum.Bin:
                    desiredExtension = ".bdf";
                    break;
                default:
                    return;
            }
            if( currentExtension != desiredExtension )
            {
                currentPath = FileUtility.ChangeExtension(currentPath, desiredExtension);
                m_currSetting.LogFilePath = currentPath;
            }
            return;
        }

        /// <summary>
        /// ファイルフォーマットから拡張子を取得する
        /// </summary>
        /// <param name="format">DataStoreFileFormatEnum</param>
        /// <returns>拡張子</returns>
        private static string GetLogExtension(DataStoreFileFormatEnum format)
        {
            // Uses the same format-to-extension mapping as ChangeFileExtension, with an empty
            // string for None.
            string extension = string.Empty;

            switch (format)
            {
                case DataStoreFileFormatEnum.Csv:
                    extension = ".csv";
                    break;
                case DataStoreFileFormatEnum.Dat:
                    extension = ".dat";
                    break;
                case DataStoreFileFormatEnum.Bin:
                    extension = ".bdf";
                    break;
            }
            return extension;
        }

        /// <summary>
        /// 日時サフィックスのイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_dataSuffixCheckBox_Validating(object sender, CancelEventArgs e)
        {
            // Only a change is checked; switching the suffix off is always accepted.
            bool input = ((CheckBox)sender).Checked;
            if( m_currSetting.DateSuffix == input)
            {
                return;
            }
            // Turning the suffix on is refused while the log path contains a channel macro, and
            // e.Cancel keeps focus on the check box.
            if(input && FileUtility.IsContainsChannelMacro(m_currSetting.LogFilePath))
            {
                MessageBox.Show("Date suffix can not be true when log file path contains channel macro", "Data Store Setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// データログ出力 保存先パスのベリデイッションイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_dataLogFilePathTextBox_Validating(object sender, CancelEventArgs e)
        {
            // Senders other than a TextEdit are ignored.
            if (!(sender is TextEdit senderTextEdit))
            {
                return;
            }

            string input = senderTextEdit.Text;
            // An unchanged path skips all checks and is not rewritten again.
            if (m_currSetting.LogFilePath == input)
            {
                return;
            }
            // 不正な文字のチェック
            if (FileUtility.IsInvalidFile(input))
            {
                MessageBox.Show("Data log file path contains invalid characters.", "Data Store Setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            // チャンネルマクロとサフィックスを同時に使ってるかのチェック
            if (FileUtility.IsContainsChannelMacro(input))
            {
                // Mirrors the date suffix check, so from either control a channel macro path and a
                // date suffix cannot both be set.
                if (m_currSetting.DateSuffix)
                {
                    MessageBox.Show("Channel macro is not allowed to be used with date suffix", "Data Store Setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
            }
            // The accepted text is replaced by FileUtility.ConvertToiTestMacroPath's result, and
            // that is the value the binding stores.
            senderTextEdit.Text = FileUtility.ConvertToiTestMacroPath(input);
        }

        /// <summary>
        /// ヘッダファイル保存先パスのベリデイッションイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">コンソールイベント</param>
        private void M_headerFilePathTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (!(sender is TextEdit senderTextEdit))
            {
                return;
            }

            string input = senderTextEdit.Text;
            // Unchanged header paths skip the checks; unlike the log path, no channel macro check
            // is made here.
            if( m_currSetting.HeaderFilePath == input)
            {
                return;
            }
            // 不正な文字のチェック
            if (FileUtility.IsInvalidFile(input))
            {
                MessageBox.Show("Header file path contains invalid characters.", "Data Store Setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            // The text box is given FileUtility.ConvertToiTestMacroPath's result for the input.
            senderTextEdit.Text = FileUtility.ConvertToiTestMacroPath(input);
        }
    }
}

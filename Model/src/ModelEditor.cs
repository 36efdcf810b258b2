/*
 * Property-grid editors that open a shared model-selection dialog (MappingForm) and turn the
 * user's choice into text. ModelEditor keeps the dialog, two cached core lists and their reload
 * flags in static members, so every editor instance shares one StaticMappingForm. That form is
 * rebuilt only when it asks to reload, lacks a core list, or was built with another mode, function
 * filter or collapse setting. The form fetches its cores lazily through
 * RequiredUpdateCoreListEvent. Subclasses fix dialog options in their constructors and format the
 * choice as "driver;name", a quoted list or a collapsed-array entry; a separate modeless form
 * serves the modeless path.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Console.Shared;
using static Model.Map;

namespace Model
{
    /// <summary>
    /// 形名選択エディタ共通
    /// </summary>
    public class ModelEditor : ChannelEditor
    {
        /// <summary>
        /// 非表示形名選択ダイアログ
        /// </summary>
        public static MappingForm ModelessMappingForm { get; set; }
        /// <summary>
        /// 形名選択ダイアログ
        /// </summary>
        public static MappingForm StaticMappingForm { get; set; }
        /// <summary>
        /// 形名リスト
        /// </summary>
        public static CoreList StaticModelCoreList { get; set; }
        /// <summary>
        /// Set true whenever the shared form needs a full reload; GetStaticModelCoreList then
        /// refetches the non-collapsed list and clears the flag.
        /// </summary>
        private static bool m_reloadStaticModelCoreList { get; set; } = false;

        /// <summary>
        /// 形名リスト  (配列一纏め用)
        /// </summary>
        public static CoreList StaticCollapseModelCoreList { get; set; }
        /// <summary>
        /// Same role as the flag above, but for the collapsed-array list; both are raised together,
        /// so neither cache survives a full reload.
        /// </summary>
        private static bool m_reloadStaticCollapseModelCoreList { get; set; } = false;
        /// <summary>
        /// Function filter that the current StaticMappingForm was built with; ReloadMappingForm
        /// compares against this value instead of reading the filter from the form.
        /// </summary>
        private static MappingForm.FuncFilterEnum m_staticMappingFormFuncFilter;

        /// <summary>
        /// ダイアログの表示モード
        /// </summary>
        public MappingForm.DialogModeEnum DialogMode { get; set; }
        /// <summary>
        /// ダイアログで使用する機能
        /// </summary>
        public MappingForm.FuncFilterEnum FuncFilter { get; set; }
        /// <summary>
        /// ダイアログで使用するペイン
        /// </summary>
        public MappingForm.PaneFilterEnum PaneFilter { get; set; }
        /// <summary>
        /// 複数要素の選択を許可するか
        /// </summary>
        public bool MultiSelect { get; set; }
        /// <summary>
        /// ダイアログを開けた際に、選択済の値にチェックを入れるか
        /// </summary>
        public bool HoldingSelect { get; set; }
        /// <summary>
        /// データ配列表示を一纏めに表示するか
        /// </summary>
        public bool CollapseArray { get; set; }

        /// <summary>
        /// モデルの情報
        /// </summary>
        public SettingInfo[] SelectedInfos { get; set; }

        /// <summary>
        /// Entry point that takes raw numeric options: the integers are cast to the dialog enums,
        /// and then dwFlags picks the path. With bit 0x1000 set, the modeless form is shown and an
        /// empty string is returned at once; otherwise the modal dialog runs and its text result is
        /// returned. Example: dwFlags 0x1010 takes the modeless path, and its 0x10 bit then has no
        /// effect.
        /// </summary>
        public string ShowModelSelectionDialog(int iDialogMode, uint hideFunc, string targetDriver, string previousChannelName, uint dwFlags, uint hidePanes = 0, int iContextHandle = 0)
        {
            MappingForm.DialogModeEnum mode = MappingForm.DialogModeEnum.Select;
            MappingForm.FuncFilterEnum funcFilter = MappingForm.FuncFilterEnum.k_func_enableAll;
            MappingForm.PaneFilterEnum paneFilter = MappingForm.PaneFilterEnum.k_pane_enableAllSigParam;
            try { mode = (MappingForm.DialogModeEnum)iDialogMode; } catch { } // 数値で指定されているのでキャスト他一応trapしましょう
            try { funcFilter = (MappingForm.FuncFilterEnum)hideFunc; } catch { } // 数値で指定されているのでキャスト他一応trapしましょう
            try { paneFilter = (MappingForm.PaneFilterEnum)hidePanes; } catch { }
                
            string channelName = string.Empty;
            // モードレスモード
            if ((dwFlags & 0x1000u) == 0x1000u)
            {
                this.ShowModelessMappingDialog(paneFilter);
            }
            // 通常モード
            else
            {
                channelName = this.ShowModelSelectionDialog(mode, funcFilter, targetDriver, previousChannelName, dwFlags, paneFilter);
            }
            return channelName;
        }

        /// <summary>
        /// 非表示形名選択ダイアログを表示する
        /// NOTE: 非表示形名選択ダイアログはviewを削除せず使用できる必要があるので、
        ///       StaticMappingFormとは別インスタンスとする
        /// </summary>
        /// <param name="paneFilter"></param>
        private void ShowModelessMappingDialog(MappingForm.PaneFilterEnum paneFilter)
        {
            this.ReloadModelssMappingForm(paneFilter);

            if (ModelessMappingForm != null)
            {
                // Show rather than ShowDialog, so this returns while the form stays open; later
                // calls reuse the same form unless it needs a rebuild.
                ModelessMappingForm.Show(string.Empty, string.Empty, true, paneFilter);

                // A minimized form is restored so that opening it again makes it visible.
                if (ModelessMappingForm.WindowState == FormWindowState.Minimized)
                {
                    ModelessMappingForm.WindowState = FormWindowState.Normal;
                }
            }
        }

        /// <summary>
        /// 非表示形名選択ダイアログを更新
        /// </summary>
        /// <param name="paneFilter"></param>
        public void ReloadModelssMappingForm(MappingForm.PaneFilterEnum paneFilter)
        {
            // A new form is built only if none exists, the current one reports ReloadRequired, or
            // it has no core list; otherwise the open form is kept as it is.
            if (ModelessMappingForm == null || ModelessMappingForm.ReloadRequired || ModelessMappingForm.ModelCoreList == null)
            {
                if (ModelessMappingForm != null)
                {
                    // The old form is disposed before it is replaced, so only one modeless
                    // instance exists.
                    ModelessMappingForm.Dispose();
                    ModelessMappingForm = null;
                }

                // 配列一まとめ表示のみで呼ばれるため直で値を指定する
                MappingForm.FuncFilterEnum func = MappingForm.FuncFilterEnum.k_func_hideApply;

                // Always built with k_func_hideApply, whatever the caller's function filter.
                ModelessMappingForm = new MappingForm(MappingForm.DialogModeEnum.Modeless, func);

                // Unlike the modal form, this handler fetches a new core list on every raise,
                // passing the same false argument used for the non-collapsed cache and bypassing
                // the static caches.
                ModelessMappingForm.RequiredUpdateCoreListEvent += (s, e) =>
                {
                    var CoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
                    e.CoreList = CoreList;
                };
            }
        }

        /// <summary>
        /// 形名選択ダイアログを表示する
        /// NOTE: 形名選択ダイアログはviewを削除し再度使用する必要がないので、
        ///       当面、毎回生成削除する形とする
        /// </summary>
        /// <param name="funcFilter"></param>
        private string ShowModelSelectionDialog(MappingForm.DialogModeEnum dialogMode, MappingForm.FuncFilterEnum funcFilter, 
            string targetDriver, string previousChannelName, uint dwFlags, MappingForm.PaneFilterEnum paneFilter)
        {
            // Always requests a non-collapsed form, whatever this.CollapseArray holds.
            this.ReloadMappingForm(dialogMode, funcFilter, false);

            string channelName = string.Empty;
            if (StaticMappingForm != null)
            {
                // Bit 0x1 of dwFlags becomes the boolean third argument. Result text is built only
                // on OK, so any other result, or a missing form, returns an empty string.
                if (StaticMappingForm.ShowDialog(targetDriver, previousChannelName, ((dwFlags & 0x1u) == 0x1u), paneFilter)
                    == DialogResult.OK)
                {
                    // With bit 0x10 set, the result is each selected item's name in double quotes,
                    // separated by spaces; for example, names A and B give "A" "B".
                    if ((dwFlags & 0x10u) == 0x10u)
                    {
                        var SelectedSettingInfoList = StaticMappingForm.SelectedSettingInfoList;
                        if (SelectedSettingInfoList != null)
                        {
                            foreach (SettingInfo info in SelectedSettingInfoList)
                            {
                                channelName += string.IsNullOrEmpty(channelName) ? "\"" + info.Name + "\"" : " \"" + info.Name + "\"";
                            }
                        }

                        // If nothing was selected, the previous channel name is returned, quoted
                        // the same way.
                        if (string.IsNullOrEmpty(channelName))
                        {
                            channelName = "\"" + previousChannelName + "\"";
                        }
                    }
                    else
                    { 
                        // Otherwise SelectedItems is passed through
                        // AkaManager.GetCustomerNameFromRDB, and the raw SelectedItems text is
                        // used when that returns null or empty.
                        channelName = AkaManager.GetCustomerNameFromRDB(StaticMappingForm.SelectedItems);
                        if (string.IsNullOrEmpty(channelName))
                        {
                            channelName = StaticMappingForm.SelectedItems;
                        }
                    }
                }
            }
            return channelName;
        }

        /// <summary>
        /// 形名選択ダイアログを更新
        /// </summary>
        public void ReloadMappingForm()
        {
            // Uses this editor's own settings, including CollapseArray, so each subclass gets a
            // form that matches the options set in its constructor.
            this.ReloadMappingForm(this.DialogMode, this.FuncFilter, this.CollapseArray);
        }

        /// <summary>
        /// 形名選択ダイアログを更新
        /// </summary>
        /// <param name="dialogMode"></param>
        /// <param name="funcFilter"></param>
        /// <param name="collapseArray"></param>
        public void ReloadMappingForm(MappingForm.DialogModeEnum dialogMode, MappingForm.FuncFilterEnum funcFilter, bool collapseArray = false)
        {
            // ここで、更新が必要かを判定する
            bool doUpdate =
                (StaticMappingForm == null ||
                StaticMappingForm.ReloadRequired ||
                StaticMappingForm.ModelCoreList == null);

            // モデル情報の大幅更新要求がなされた場合は、関連するものすべて大幅更新
            if (doUpdate)
            {
                // Raising both cache flags makes the next core-list request refetch whichever list
                // the rebuilt form asks for.
                m_reloadStaticModelCoreList = true;
                m_reloadStaticCollapseModelCoreList = true;
            }
            
            // The form is also rebuilt when the mode or function filter changes or when the collapse state of its
            // first core differs from what is requested; with no cores loaded, the null comparison
            // also forces a rebuild.
            bool doUpdateParam = StaticMappingForm?.DialogMode != dialogMode || StaticMappingForm?.ModelCoreList?.Values?.FirstOrDefault()?.CollapseArray != collapseArray
                || m_staticMappingFormFuncFilter != funcFilter;

            // When either test holds, the old form is disposed and a new one is built; otherwise
            // the existing form, with its handler and core list, is reused.
            if (doUpdate ||
                doUpdateParam)
            {
                if (StaticMappingForm != null)
                {
                    StaticMappingForm.Dispose();
                    StaticMappingForm = null;
                }

                StaticMappingForm = new MappingForm(dialogMode, funcFilter);
                // Recorded so that the next call can detect a changed function filter.
                m_staticMappingFormFuncFilter = funcFilter;

                // The lambda captures collapseArray from this call and this editor instance; the
                // form pulls its cores through it on demand and gets the cached list that matches
                // that flag.
                StaticMappingForm.RequiredUpdateCoreListEvent += (s, e) =>
                {
                    e.CoreList = this.GetStaticModelCoreList(collapseArray);
                };
            }
        }

        /// <summary>
        /// モデル情報を取得する
        /// </summary>
        /// <param name="collapseArray"></param>
        /// <returns></returns>
        private CoreList GetStaticModelCoreList(bool collapseArray)
        {
            // Each branch refills its cache only when the cache is empty or flagged, then clears
            // the flag, so form rebuilds without a reload request share the same list object.
            if (!collapseArray)
            {
                if (StaticModelCoreList == null || m_reloadStaticModelCoreList)
                {
                    StaticModelCoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), false);
                    m_reloadStaticModelCoreList = false;
                }
                return StaticModelCoreList;
            }
            else
            {
                if (StaticCollapseModelCoreList == null || m_reloadStaticCollapseModelCoreList)
                {
                    StaticCollapseModelCoreList = MappingDialogHelper.GetAllCores(MappingDialogHelper.GetLocalConfigFile(), true);
                    m_reloadStaticCollapseModelCoreList = false;
                }
                return StaticCollapseModelCoreList;
            }
        }
    }

    /// <summary>
    /// 形名選択エディタ(1機能のみ使用)
    /// </summary>
    public class ModelElementEditor : ModelEditor
    {
        /// <summary>
        /// ドライバ名と項目名称の間にはさまる区切り文字
        /// </summary>
        private const char k_DriverNameFullPathSeparator = ';';

        /// <summary>
        /// Fixes single selection, no held selection and no array collapse, using the listed
        /// function and pane filters.
        /// </summary>
        public ModelElementEditor()
        {
            this.DialogMode = MappingForm.DialogModeEnum.Select;
            this.FuncFilter = (MappingForm.FuncFilterEnum.k_func_hideChEditor |
                                MappingForm.FuncFilterEnum.k_func_hideApply);
            this.PaneFilter = (MappingForm.PaneFilterEnum.k_pane_hideSystemParamGet |
                                MappingForm.PaneFilterEnum.k_pane_hideSystemParamSet);


            this.MultiSelect = false;
            this.HoldingSelect = false;
            this.CollapseArray = false;

            this.SelectedInfos = null;
        }

        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services may be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>The new value of the object. If the value of the object hasn't changed, this method should return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null or non-string value is treated as empty; this text is also the fallback
            // returned when the dialog is not confirmed.
            var fullPath = value as string;
            if (fullPath == null)
            {
                fullPath = string.Empty;
            }

            if (context != null)
            {
                var owner = context.Instance as IAutomationSupport;
                if (owner != null)
                {
                    var apid = owner.APID;
                }
            }

            return ShowModelSelectionDialog(fullPath);
        }

        /// <summary>
        /// モデル名を取得する
        /// </summary>
        /// <returns></returns>
        public string ShowModelSelectionDialog(string prevDriverNameFullPath)
        {
            // 形名選択ダイアログを更新
            this.ReloadMappingForm();

            // Starts as the previous value, which is returned unchanged if the form is missing or
            // the dialog does not end with OK.
            string driverNameFullPath = prevDriverNameFullPath;
            if (StaticMappingForm != null)
            {
                // 表示
                var bringedUpTags = new List<string>();
                // The tag list passed here is always empty and the previous text is not handed
                // over, so the dialog opens with nothing marked.
                if (StaticMappingForm.ShowDialog(string.Empty, string.Empty, this.MultiSelect, this.PaneFilter, this.HoldingSelect, bringedUpTags)
                    == DialogResult.OK)
                {
                    var infos = StaticMappingForm.SelectedSettingInfoList;

                    var settingInfo = infos?.FirstOrDefault();

                    // After OK the result is reset, so an OK with nothing selected returns an
                    // empty string rather than the previous value.
                    driverNameFullPath = string.Empty;
                    if (settingInfo != null)
                    {
                        // Only the first selected item is used; for example, driver Drv1 and item
                        // Speed give "Drv1;Speed".
                        driverNameFullPath = $"{settingInfo.DriverName}{k_DriverNameFullPathSeparator}{settingInfo.Name}";
                    }
                }
            }
            return driverNameFullPath;
        }
    }

    /// <summary>
    /// 形名選択エディタ(1機能のみ使用) (複数選択可能な仕様)
    /// </summary>
    public class ModelMultiElementEditor : ModelEditor
    {
        /// <summary>
        /// ドライバ名と項目名称の間にはさまる区切り文字
        /// </summary>
        private const char k_DriverNameFullPathSeparator = ';';

        /// <summary>
        /// Uses the same filters as the single-element editor, but with MultiSelect and
        /// HoldingSelect on, so previous values are handed back to the dialog as pre-selected tags.
        /// </summary>
        public ModelMultiElementEditor()
        {
            this.DialogMode = MappingForm.DialogModeEnum.Select;
            this.FuncFilter = (MappingForm.FuncFilterEnum.k_func_hideChEditor |
                                MappingForm.FuncFilterEnum.k_func_hideApply);
            this.PaneFilter = (MappingForm.PaneFilterEnum.k_pane_hideSystemParamGet |
                                MappingForm.PaneFilterEnum.k_pane_hideSystemParamSet);

            this.MultiSelect = true;
            this.HoldingSelect = true;
            this.CollapseArray = false;

            this.SelectedInfos = null;
        }

        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services may be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>The new value of the object. If the value of the object hasn't changed, this method should return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Null or non-string values become empty, which also means no tags are pre-selected.
            var fullPath = value as string;
            if (fullPath == null)
            {
                fullPath = string.Empty;
            }

            if (context != null)
            {
                var owner = context.Instance as IAutomationSupport;
                if (owner != null)
                {
                    var apid = owner.APID;
                }
            }
            return ShowModelSelectionDialog(fullPath);
        }

        /// <summary>
        /// フルパスセパレータ
        /// </summary>
        public string FullPathSeparetor = ",";

        /// <summary>
        /// モデル名を取得する
        /// </summary>
        /// <returns></returns>
        public string ShowModelSelectionDialog(string prevDriverNameFullPath)
        {
            // 形名選択ダイアログを更新
            this.ReloadMappingForm();


            // Returned unchanged unless the dialog ends with OK and yields a non-null selection
            // list.
            string driverNameFullPath = prevDriverNameFullPath;
            if (StaticMappingForm != null)
            {
                // 表示
                var bringedUpTags = new List<string>();
                // The previous text is parsed back into names by SplitString so the dialog can
                // mark them; only the quotes matter to that parser, not the separator between
                // entries.
                if (!string.IsNullOrEmpty(driverNameFullPath))
                {
                    var drvNameFullPath = SplitString(prevDriverNameFullPath);
                    if (drvNameFullPath != null)
                    {
                        bringedUpTags = drvNameFullPath.ToList();
                    }
                }
                if (StaticMappingForm.ShowDialog(string.Empty, string.Empty, this.MultiSelect, this.PaneFilter, this.HoldingSelect, bringedUpTags)
                    == DialogResult.OK)
                {
                    // The constructor sets MultiSelect true; if a caller turns it off, an OK
                    // leaves the previous value in place.
                    if (this.MultiSelect == true)
                    {
                        var infos = StaticMappingForm.SelectedSettingInfoList;
                        if (infos != null)
                        {
                            driverNameFullPath = string.Empty;
                            // Keeps the selected SettingInfo objects for callers that need more
                            // than the text.
                            this.SelectedInfos = infos.ToArray();

                            List<string> onemodel = new List<string>();
                            foreach (var Info in infos)
                            {
                                var driverName = Info.DriverName;
                                // Double quotes inside item names are written as \" so that
                                // SplitString can read the entry back; the driver name is not
                                // escaped.
                                var itemName = Info.Name.Replace("\"", "\\\"");     // #XRot_Pedalの対応でXmlのダブルクォーテーションは\" で表現推奨にしているので
                                onemodel.Add($"\"{driverName}{k_DriverNameFullPathSeparator}{itemName}\"");
                            }

                            // Example: items (D1, a) and (D2, b) with separator "," give
                            // "D1;a","D2;b".
                            driverNameFullPath = string.Join(this.FullPathSeparetor, onemodel);
                        }
                    }
                }
            }
            return driverNameFullPath;
        }

        /// <summary>
        /// 引数のスペースで区切られた文字列をダブルクォーテーションを取り除いて配列にして戻す
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string[] SplitString(string input)
        {
            // Collects the text between each pair of unescaped double quotes, ignores everything
            // outside them, and then turns \" back into a plain quote; a quote preceded by a
            // backslash does not toggle. Example: "D1;a" "D2;x\"y" yields D1;a and D2;x"y. Text
            // after an opening quote that is never closed is dropped.
            List<string> parts = new List<string>();
            bool inside = false;
            int openDquote = 0;

            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == '\"')
                {
                    if (i == 0 || input[i - 1] != '\\')   // \"はダブルクォーテーションのエスケープシーケンスなので1回削除する（"想定として、\""の連続はとりあえず想定しない）
                    {
                        inside = !inside;
                        if (inside == false)
                        {
                            // openDquote + 1 skips the opening quote, and the length leaves out
                            // the closing one; an opening quote at 0 and a closing quote at 5 take
                            // characters 1 to 4.
                            parts.Add(input.Substring(openDquote + 1, i - openDquote - 1));
                        }
                        else
                        {
                            openDquote = i;
                        }
                    }
                }
            }

            for (int i = 0; i < parts.Count(); i++)
            {
                parts[i] = parts[i].Replace("\\\"", "\"");
            }

            return parts.ToArray();
        }

    }


    /// <summary>
    /// 形名選択エディタ(配列要素のみ)
    /// </summary>
    public class ModelCollapseArrayEditor : ModelEditor
    {
        /// <summary>
        /// ドライバ名と項目名称の間にはさまる区切り文字
        /// </summary>
        private const char k_DriverNameFullPathSeparator = ';';
        /// <summary>
        /// Single selection with CollapseArray true, so the shared form is requested in collapsed
        /// form; switching between this editor and the others can make ReloadMappingForm rebuild
        /// that form.
        /// </summary>
        public ModelCollapseArrayEditor()
        {
            this.DialogMode = MappingForm.DialogModeEnum.Select;
            this.FuncFilter = (MappingForm.FuncFilterEnum.k_func_hideChEditor |
                                MappingForm.FuncFilterEnum.k_func_hideHold |
                                MappingForm.FuncFilterEnum.k_func_hideApply |
                                MappingForm.FuncFilterEnum.k_func_hideScalar);
            this.PaneFilter = (MappingForm.PaneFilterEnum.k_pane_hideSystemParamGet |
                                MappingForm.PaneFilterEnum.k_pane_hideSystemParamSet);
            this.MultiSelect = false;
            this.HoldingSelect = false;
            this.CollapseArray = true;
            this.SelectedInfos = null;
        }

        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services may be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>The new value of the object. If the value of the object hasn't changed, this method should return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Null or non-string values become empty, so no previous driver or item is passed to
            // the dialog.
            var fullPath = value as string;
            if (fullPath == null)
            {
                fullPath = string.Empty;
            }

            if (context != null)
            {
                var owner = context.Instance as IAutomationSupport;
                if (owner != null)
                {
                    var apid = owner.APID;
                }
            }

            return this.ShowModelSelectionDialog(fullPath);
        }

        /// <summary>
        /// モデル名を取得する
        /// </summary>
        /// <returns></returns>

        public string ShowModelSelectionDialog(string prevDriverNameFullPath)
        {
            // 形名選択ダイアログを更新
            this.ReloadMappingForm();

            string driverNameFullPath = prevDriverNameFullPath;
            if (StaticMappingForm != null)
            {
                var prevDriverName = string.Empty;
                var prevItemName = string.Empty;

                if (string.IsNullOrEmpty(driverNameFullPath) == false)
                {
                    // Splits only at the first ';', so item names may contain ';'; "Drv1;a;b"
                    // gives driver Drv1 and item a;b. Text without ';' leaves both previous parts
                    // empty.
                    var tmp = driverNameFullPath.Split(new[] { k_DriverNameFullPathSeparator }, 2);
                    if (tmp.Count() > 1)
                    {
                        prevDriverName = tmp[0];
                        prevItemName = tmp[1];
                    }
                }

                // 表示
                if (StaticMappingForm.ShowDialog(prevDriverName, prevItemName, this.MultiSelect, this.PaneFilter)
                    == DialogResult.OK)
                {
                    // The constructor sets MultiSelect false; if it is changed to true, an OK
                    // leaves the previous value in place.
                    if (this.MultiSelect == false)
                    {
                        var settingInfo = StaticMappingForm.SelectedSettingInfoList.FirstOrDefault();

                        // SelectedInfos is set even when nothing was picked, then holding one null
                        // entry, and in that case the previous value is returned.
                        this.SelectedInfos = new[] { settingInfo };

                        if (settingInfo != null)
                        {
                            var driverName = settingInfo.DriverName;
                            var itemName = settingInfo.Name;

                            driverNameFullPath = $"{driverName}{k_DriverNameFullPathSeparator}{itemName}";
                        }
                    }
                }
            }
            return driverNameFullPath;
        }

        /// <summary>
        /// Resolves "driver;item" text to a SettingInfo from the shared form's ModelCoreList
        /// without showing the dialog, returning null when the form, list, driver or item is
        /// absent. It reloads the form first, which can replace a form built by another editor.
        /// </summary>
        public SettingInfo GetSettingInfo(string driverNameFullPath)
        {
            SettingInfo settingInfo = null;
            this.ReloadMappingForm();
            if (StaticMappingForm != null)
            {
                if (StaticMappingForm?.ModelCoreList != null)
                {
                    var modelCoreList = StaticMappingForm.ModelCoreList;

                    // 形名選択ダイアログ.ShowDialogを呼び出したら実行されることの簡易実装
                    var prevDriverName = string.Empty;
                    var prevItemName = string.Empty;
                    if (string.IsNullOrEmpty(driverNameFullPath) == false)
                    {
                        var tmp = driverNameFullPath.Split(new[] { k_DriverNameFullPathSeparator }, 2);
                        if (tmp.Count() > 1)
                        {
                            prevDriverName = tmp[0];
                            prevItemName = tmp[1];
                        }
                    }
                    // Both lookups are exact key matches: "Drv1;a" finds an entry only if a core
                    // is keyed Drv1 and its AllSigParamSettingInfoList holds the key a.
                    if (modelCoreList.ContainsKey(prevDriverName))
                    {
                        var core = modelCoreList[prevDriverName];
                        if (core.AllSigParamSettingInfoList.ContainsKey(prevItemName))
                        {
                            settingInfo = core.AllSigParamSettingInfoList[prevItemName];
                        }
                    }
                }
            }
            return settingInfo;
        }

    }
}

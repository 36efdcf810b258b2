/*
 * Entry points for Python scripts: each takes an attribute dictionary, creates the matching
 * editor, applies the "hide_pane_filter" attribute, runs the editor on the "value" attribute and
 * returns the result as text. Each requires a "value" key, because the dictionary indexer throws
 * when it is absent. A null editor result comes back as null unless the function adds its own
 * wrapping.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;

namespace Model
{
    public static class PythonEditors
    {
        // 属性値の格納キー
        private const string k_attributeValue = "value";

        // ペイン表示フィルタリングキー
        private const string k_attributeHidePaneFilter = "hide_pane_filter";

        /// <summary>
        /// モデルエディタ(xtModelSelection)
        /// </summary>
        /// <param name="Attr"></param>
        public static string ModelEditor(Dictionary<string, string> Attr)
        {
            string value = Attr[k_attributeValue];
            bool isMacroMode = false;
            if (Attr.ContainsKey("macro"))
            {
                // TryParse leaves macro mode off for any text other than true or false.
                bool.TryParse(Attr["macro"], out isMacroMode);
            }
            if (isMacroMode == true)
            { // [%]、[<>]を除いた形で値格納
                // Trims % and then < and > from both ends, so "%<Drv1>%" becomes Drv1 before the
                // editor sees it.
                value = value.Trim('%');
                value = value.Trim(new char[] { '<', '>' });
            }
            ModelEditor modelEditor = new ModelEditor();
            SetEditorAttribute(Attr, modelEditor);
            object retsult = modelEditor.EditValue(string.Empty, value, null);

            string returnValue = retsult == null ? null : retsult.ToString();
            if (isMacroMode == true)
            {   // [%]、[<>]を付けて返す
                // The markers are added even when the editor returns null, which gives "%<>%".
                returnValue = "%<" + returnValue + ">%";
            }
            return returnValue;
        }

        /// <summary>
        /// シグナル/パラメータエディタ(xtModelElementSelection)
        /// </summary>
        /// <param name="Attr"></param>
        public static string ModelElementEditor(Dictionary<string, string> Attr)
        {
            string value = Attr[k_attributeValue];
            ModelElementEditor modelEditor = new ModelElementEditor();
            SetEditorAttribute(Attr, modelEditor);
            object retsult = modelEditor.EditValue(null, null, value);
            return retsult == null ? null : retsult.ToString();
        }

        /// <summary>
        /// シグナル/パラメータエディタ(xtModelMultiElementSelection)
        /// パラメータエディタは、複数要素選択に固定
        /// </summary>
        /// <param name="Attr"></param>
        public static string ModelMultiElementEditor(Dictionary<string, string> Attr)
        {
            string value = Attr[k_attributeValue];
            // 先頭と末尾のダブルクォーテーション根削除
            if (value.StartsWith("\"") && value.EndsWith("\"") && value.Length >= 2)
            {
                value = value.Substring(1, value.Length - 2);
            }

            ModelMultiElementEditor modelEditor = new ModelMultiElementEditor();
            // Entries are joined with | instead of the default comma; SplitString ignores the
            // separator, so either form reads back.
            modelEditor.FullPathSeparetor = "|";
            SetEditorAttribute(Attr, modelEditor);
            object retsult = modelEditor.EditValue(null, null, value);
            string returnValue = retsult == null ? null : retsult.ToString();
            // Adds back the outer pair of quotes stripped above; a null result becomes "".
            returnValue = "\"" + returnValue + "\"";

            return returnValue;
        }

        /// <summary>
        /// データ配列表示一纏めパラメータデータ型用　シグナル/パラメータエディタ(xtModelCollapseArraySelection)
        /// </summary>
        /// <param name="Attr"></param>
        public static string ModelCollapseArrayEditor(Dictionary<string, string> Attr)
        {
            string value = Attr[k_attributeValue];
            ModelCollapseArrayEditor modelEditor = new ModelCollapseArrayEditor();
            SetEditorAttribute(Attr, modelEditor);
            object retsult = modelEditor.EditValue(null, null, value);
            return retsult == null ? null : retsult.ToString();
        }

        /// <summary>
        /// SetEditorAttribute
        /// Pythonスクリプトから、このエディタへ指定された属性を、エディタに設定する
        /// </summary>
        /// <param name="editor"></param>
        private static void SetEditorAttribute(Dictionary<string, string> Attr, ModelEditor editor)
        {
            string hideValue = string.Empty;
            if (Attr.ContainsKey(k_attributeHidePaneFilter))
            {
                hideValue = Attr[k_attributeHidePaneFilter];
            }
            // シグナルペインを非表示
            if (hideValue.Contains("signal"))
            {
                editor.PaneFilter |= MappingForm.PaneFilterEnum.k_pane_hideSignal;
            }
            // パラメータペインを非表示
            if (hideValue.Contains("param"))
            {
                editor.PaneFilter |= MappingForm.PaneFilterEnum.k_pane_hideParam;
            }
        }
    }

}

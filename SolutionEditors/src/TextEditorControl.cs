/*
 * Extends the Scintilla control as the text editor of one script. LoadFromData fills the control
 * from a script and subscribes to that script's PropertyChanged. From then on OnTextChanged writes
 * every edit back to the script, and a text change made elsewhere reloads the control, with
 * _Loading keeping the reload from writing back. Line markers 1 to 4 carry bookmarks, enabled and
 * disabled breakpoints and the current line, and each is tested and found through its bit in
 * Scintilla's marker mask. The nested FindReplace works on the control's Text and selection, and
 * Ctrl+F and Ctrl+H open its modeless dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ScintillaNET;

namespace SolutionEditors
{
    /// <summary>
    /// The script text editor of ScriptEditor: loads a script's text, writes each change back to it,
    /// and keeps the bookmark, breakpoint and current-line markers.
    /// </summary>
    public class TextEditorControl : Scintilla
    {
        public enum BREAKPOINT_STATUS_TYPE { BREAKPOINT_DISABLED = 0, BREAKPOINT_ENABLED = 1 }

        /// <summary>
        /// Marker numbers. Marker n is bit 1u &lt;&lt; n of a line's marker mask, so the bookmark
        /// is mask 2 and the current line is mask 16.
        /// </summary>
        const int MARKER_BOOKMARK = 1;
        const int MARKER_BREAKPOINT_ENABLED = 2;
        const int MARKER_BREAKPOINT_DISABLED = 3;
        const int MARKER_CURRENT_LINE = 4;

        readonly ScriptEditor _Owner;
        SolutionData.Script _Script;
        /// <summary>
        /// True while LoadFromData sets Text, so that OnTextChanged does not write the loaded text
        /// back into the script.
        /// </summary>
        bool _Loading;
        /// <summary>
        /// DisableBookmarks clears this flag; once it is false, ToggleBookmark adds or removes
        /// nothing, and nothing here sets it back.
        /// </summary>
        bool _BookmarksEnabled = true;

        public FindReplace MyFindReplace { get; private set; }

        /// <summary>Client point where the context menu was last opened.</summary>
        public Point MenuPosition { get; private set; }

        public TextEditorControl(ScriptEditor Owner)
        {
            _Owner = Owner;
            Font = Console.Shared.Defaults.DefaultFont;
            // Turns off Scintilla's own context menu, so a right click shows only the owner's
            // PopupMenu1 from the MouseUp handler.
            UsePopup(PopupMode.Never);
            MyFindReplace = new FindReplace(this);
            MouseUp += TextEditorControl_MouseUp;
            KeyDown += TextEditorControl_KeyDown;
        }

        void TextEditorControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            // Kept in client coordinates, while the menu itself opens at the cursor's screen
            // position.
            MenuPosition = e.Location;
            if (_Owner != null)
                _Owner.PopupMenu1.ShowPopup(Cursor.Position);
        }

        void TextEditorControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+F2 is tested first, so Ctrl+Shift+F2 toggles a bookmark rather than going back
            // to the previous one.
            if (e.Control && e.KeyCode == Keys.F2)
                ToggleBookmark(CurrentLine);
            else if (e.KeyCode == Keys.F2 && e.Shift)
                PreviousBookmark();
            else if (e.KeyCode == Keys.F2)
                NextBookmark();
            else if (e.Control && e.KeyCode == Keys.F)
                MyFindReplace.ShowFind();
            else if (e.Control && e.KeyCode == Keys.H)
                MyFindReplace.ShowReplace();
        }

        public void LoadFromData(SolutionData.Script Script)
        {
            // Unsubscribes from the previous script, so that only the script now shown can reload
            // the control.
            if (_Script != null)
                _Script.PropertyChanged -= Script_PropertyChanged;
            _Script = Script;
            _Loading = true;
            // A script with null text loads as an empty document.
            Text = Script.Text ?? "";
            _Loading = false;
            // The undo buffer is emptied and the save point set after loading. Undo therefore
            // cannot go back to the previous script's text, and the loaded text counts as
            // unmodified.
            EmptyUndoBuffer();
            SetSavePoint();
            _Script.PropertyChanged += Script_PropertyChanged;
        }

        void Script_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The comparison prevents a reload when the change is this control's own write-back
            // from OnTextChanged, whose text already matches. A reload also empties the undo
            // buffer.
            if (e.PropertyName == "Text" && !_Loading && _Script.Text != Text)
                LoadFromData(_Script);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_Loading && _Script != null)
                _Script.Text = Text;
            base.OnTextChanged(e);
        }

        public bool GetViewWhitespace() { return ViewWhitespace; }
        public void SetViewWhitespace(bool bShow) { ViewWhitespace = bShow; Invalidate(); }

        public string GetWordFromPoint(int x, int y)
        {
            return GetWordFromPosition(CharPositionFromPoint(x, y));
        }

        /// <summary>Comments (or uncomments) the selected lines: "#" for Python, "*" for VCL.</summary>
        public void CommentToggle(bool bComment)
        {
            if (ReadOnly)
                return;
            string mark = (_Script != null && _Script.IsPython()) ? "#" : "*";
            // The lines run from the one holding the selection's start to the one holding its end;
            // an empty selection gives just the caret's line.
            int first = LineFromPosition(SelectionStart);
            int last = LineFromPosition(SelectionStart + SelectionLength);
            string[] lines = LinesText();
            for (int i = first; i <= last && i < lines.Length; i++)
            {
                // Marks are added at column 0, before any indentation.
                if (bComment)
                    lines[i] = mark + lines[i];
                else if (lines[i].TrimStart().StartsWith(mark))
                {
                    // The line's trimmed text starts with the mark, so the first mark found is the
                    // leading one: "  *x" becomes "  x".
                    int idx = lines[i].IndexOf(mark);
                    lines[i] = lines[i].Remove(idx, 1);
                }
            }
            // The whole array is passed along with the range, and ReplaceLines takes the slice
            // first..last itself.
            ReplaceLines(first, last, lines);
        }

        public void Uppercase() { if (!ReadOnly) SelectedText = SelectedText.ToUpper(); }
        public void Lowercase() { if (!ReadOnly) SelectedText = SelectedText.ToLower(); }

        void ReplaceLines(int first, int last, string[] lines)
        {
            // The replacement lines are joined with CRLF when the text contains any CRLF, and with
            // LF otherwise.
            string nl = Text.Contains("\r\n") ? "\r\n" : "\n";
            int start = Lines[first].Position;
            // The range ends where the line after last starts, so it takes last's line break with
            // it; when no line follows, it runs to the end of the text.
            int end = (last + 1 < Lines.Count) ? Lines[last + 1].Position : Text.Length;
            Select(start, end - start);
            // Math.Min keeps the slice inside the array when last lies past its end.
            string repl = string.Join(nl, lines, first, Math.Min(last, lines.Length - 1) - first + 1);
            if (last + 1 < Lines.Count)
                repl += nl;
            SelectedText = repl;
        }

        public void ShowLines(int iFirst, int iLast)
        {
            // Moves the caret to line iFirst; an iFirst outside the lines does nothing.
            if (iFirst < 0 || iFirst >= Lines.Count)
                return;
            Lines[iFirst].Goto();
        }

        public void DisableBookmarks()
        {
            _BookmarksEnabled = false;
            foreach (int line in new System.Collections.Generic.List<int>(markers.Keys))
                Lines[line].MarkerDelete(MARKER_BOOKMARK);
        }

        public void ToggleBookmark(int iLine)
        {
            if (!_BookmarksEnabled)
                return;
            // Tests the bookmark bit of the line's marker mask. A line with markers 1 and 2 gives
            // mask 6, and 6 & 2 is non-zero, so its bookmark is removed.
            if ((Lines[iLine].MarkerGet() & (1u << MARKER_BOOKMARK)) != 0)
                Lines[iLine].MarkerDelete(MARKER_BOOKMARK);
            else
                Lines[iLine].MarkerAdd(MARKER_BOOKMARK);
        }

        public void NextBookmark()
        {
            int line = MarkerFind(CurrentLine + 1, 1u << MARKER_BOOKMARK, 1);
            if (line < 0)
                line = MarkerFind(0, 1u << MARKER_BOOKMARK, 1);
            if (line >= 0)
                Lines[line].Goto();
        }

        public void PreviousBookmark()
        {
            int line = MarkerFind(CurrentLine - 1, 1u << MARKER_BOOKMARK, -1);
            if (line < 0)
                line = MarkerFind(Lines.Count - 1, 1u << MARKER_BOOKMARK, -1);
            if (line >= 0)
                Lines[line].Goto();
        }

        public void SetBreakpointMarker(int iLine, BREAKPOINT_STATUS_TYPE eStatus)
        {
            if (iLine < 0 || iLine >= Lines.Count)
                return;
            // Both breakpoint markers are removed before one is added, so this method never leaves
            // a line showing enabled and disabled at once.
            Lines[iLine].MarkerDelete(MARKER_BREAKPOINT_ENABLED);
            Lines[iLine].MarkerDelete(MARKER_BREAKPOINT_DISABLED);
            Lines[iLine].MarkerAdd(eStatus == BREAKPOINT_STATUS_TYPE.BREAKPOINT_ENABLED ? MARKER_BREAKPOINT_ENABLED : MARKER_BREAKPOINT_DISABLED);
        }

        /// <summary>-1 clears the breakpoint markers of every line.</summary>
        public void ClearBreakpointMarker(int iLine)
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                // Only -1 selects every line. Any other value clears just that line, and a number
                // outside the lines clears nothing.
                if (iLine != -1 && i != iLine)
                    continue;
                Lines[i].MarkerDelete(MARKER_BREAKPOINT_ENABLED);
                Lines[i].MarkerDelete(MARKER_BREAKPOINT_DISABLED);
            }
        }

        public void SetCurrentLineMarker(int iLine)
        {
            // Clears the marker from every line first, so at most one line carries it; an iLine
            // out of range only clears it.
            for (int i = 0; i < Lines.Count; i++)
                Lines[i].MarkerDelete(MARKER_CURRENT_LINE);
            if (iLine >= 0 && iLine < Lines.Count)
                Lines[iLine].MarkerAdd(MARKER_CURRENT_LINE);
        }

        public void ShowPreferencesDlg()
        {
            using (FontDialog dlg = new FontDialog())
            {
                dlg.Font = Font;
                // The font changes only when the dialog closes with OK.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Font = dlg.Font;
            }
        }

        /// <summary>Find and replace over the editor's text.</summary>
        public class FindReplace
        {
            /// <summary>
            /// The editor whose Text and selection every search works on.
            /// </summary>
            readonly TextEditorControl _Editor;

            public FindReplace(TextEditorControl Editor) { _Editor = Editor; }

            /// <summary>Selects the next match after the selection, wrapping at the end; false when none.</summary>
            public bool FindNext(string sFind, bool bMatchCase)
            {
                StringComparison cmp = bMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                // The search starts at the end of the selection, so repeated calls move past the
                // match just selected.
                int from = _Editor.SelectionStart + _Editor.SelectionLength;
                // A start past the end of Text would make String.IndexOf throw, so that case goes
                // straight to the search from the start.
                int idx = from <= _Editor.Text.Length ? _Editor.Text.IndexOf(sFind, from, cmp) : -1;
                if (idx < 0)
                    idx = _Editor.Text.IndexOf(sFind, 0, cmp);
                if (idx < 0)
                    return false;
                _Editor.SetSelection(idx, idx + sFind.Length);
                return true;
            }

            /// <summary>Replaces every match; returns how many.</summary>
            public int ReplaceAll(string sFind, string sReplace, bool bMatchCase)
            {
                // An empty search text would match everywhere, so it replaces nothing.
                if (_Editor.ReadOnly || string.IsNullOrEmpty(sFind))
                    return 0;
                int count = 0;
                // Putting the caret at 0 makes the first FindNext search from the start of the
                // text.
                _Editor.SetSelection(0, 0);
                // FindNext wraps, so the loop ends when the text holds no match (the check below)
                // or after 100000 replacements, not at the end of the text.
                while (FindNext(sFind, bMatchCase) && count < 100000)
                {
                    _Editor.SelectedText = sReplace;
                    count++;
                    if (_Editor.Text.IndexOf(sFind, bMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) < 0)
                        break;
                }
                return count;
            }

            public void ShowFind() { Show(false); }
            public void ShowReplace() { Show(true); }

            void Show(bool bReplace)
            {
                // The dialog is modeless and owned by the editor's form, and a new one is built on
                // each call.
                Form dlg = new Form { Text = bReplace ? "Replace" : "Find", FormBorderStyle = FormBorderStyle.FixedToolWindow, Width = 360, Height = bReplace ? 150 : 120, StartPosition = FormStartPosition.CenterParent };
                // The search box starts with the current selection.
                TextBox txtFind = new TextBox { Left = 8, Top = 8, Width = 240, Text = _Editor.SelectedText };
                TextBox txtReplace = new TextBox { Left = 8, Top = 36, Width = 240, Visible = bReplace };
                // In find mode the replace box and Replace All stay hidden, and the check box
                // moves up into the replace box's row.
                CheckBox chkCase = new CheckBox { Left = 8, Top = bReplace ? 64 : 36, Width = 200, Text = "Match case" };
                Button btnNext = new Button { Left = 256, Top = 6, Width = 88, Text = "Find Next" };
                Button btnAll = new Button { Left = 256, Top = 34, Width = 88, Text = "Replace All", Visible = bReplace };
                btnNext.Click += (s, e) => { if (!FindNext(txtFind.Text, chkCase.Checked)) MessageBox.Show(dlg, "Not found: " + txtFind.Text); };
                btnAll.Click += (s, e) => MessageBox.Show(dlg, ReplaceAll(txtFind.Text, txtReplace.Text, chkCase.Checked) + " replaced");
                dlg.Controls.AddRange(new Control[] { txtFind, txtReplace, chkCase, btnNext, btnAll });
                // Pressing Enter runs Find Next.
                dlg.AcceptButton = btnNext;
                dlg.Show(_Editor.FindForm());
            }
        }
    }
}

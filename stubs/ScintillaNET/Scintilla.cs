// Stand-in for the ScintillaNET text editor control (not served on NuGet for net48 here): a multi-line WinForms
// text box with the line, marker, selection and undo members the suite calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    public enum PopupMode { Never, All, Text }

    public class Line
    {
        readonly Scintilla owner;
        public Line(Scintilla owner, int index) { this.owner = owner; Index = index; }
        public int Index { get; private set; }
        public int Position { get { return owner.GetFirstCharIndexFromLine(Index); } }
        public int EndPosition { get { return Position + Text.Length; } }
        public int Length { get { return Text.Length; } }
        /// <summary>
        /// On CRLF text this gives the line ending in "\n" only, unlike ScintillaNET, whose
        /// Line.Text ends with the document's own break characters.
        /// </summary>
        public string Text
        {
            get
            {
                string[] l = owner.LinesText();
                if (Index < 0 || Index >= l.Length) return "";
                // the line with its break, as the editor hands it out
                return Index < l.Length - 1 ? l[Index] + "\n" : l[Index];
            }
        }
        // markers of this line, one bit per marker number
        public uint MarkerGet() { uint m; return owner.markers.TryGetValue(Index, out m) ? m : 0; }
        public void MarkerAdd(int marker) { owner.markers[Index] = MarkerGet() | (1u << marker); owner.Invalidate(); }
        public void MarkerDelete(int marker)
        {
            if (marker < 0) owner.markers.Remove(Index);
            else owner.markers[Index] = MarkerGet() & ~(1u << marker);
            owner.Invalidate();
        }
        public void Goto() { owner.SelectionStart = Position; owner.SelectionLength = 0; owner.ScrollToCaret(); }
    }

    public class LineCollection
    {
        readonly Scintilla owner;
        public LineCollection(Scintilla owner) { this.owner = owner; }
        public int Count { get { return owner.LinesText().Length; } }
        public Line this[int index] { get { return new Line(owner, index); } }
    }

    public class Scintilla : TextBox
    {
        /// <summary>
        /// Markers stay keyed by line number here, so inserting or deleting lines above a marked
        /// line leaves the mark on the old number, unlike ScintillaNET, where a marker moves with
        /// its line.
        /// </summary>
        protected internal readonly Dictionary<int, uint> markers = new Dictionary<int, uint>();
        string savedText = "";

        public Scintilla()
        {
            Multiline = true;
            AcceptsTab = true;
            AcceptsReturn = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            HideSelection = false;
            AllowDrop = true;
        }

        // Dragged text is taken, unless read-only, and put in at the drop point.
        DragDropEffects DropEffect(DragEventArgs e) { return !ReadOnly && e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.Copy : DragDropEffects.None; }
        protected override void OnDragEnter(DragEventArgs e) { e.Effect = DropEffect(e); base.OnDragEnter(e); }
        protected override void OnDragOver(DragEventArgs e) { e.Effect = DropEffect(e); base.OnDragOver(e); }
        protected override void OnDragDrop(DragEventArgs e)
        {
            if (DropEffect(e) != DragDropEffects.None)
            {
                Select(GetCharIndexFromPosition(PointToClient(new Point(e.X, e.Y))), 0);
                SelectedText = (string)e.Data.GetData(DataFormats.Text);
            }
            base.OnDragDrop(e);
        }

        protected internal string[] LinesText() { return Text.Replace("\r\n", "\n").Split('\n'); }

        public new LineCollection Lines { get { return new LineCollection(this); } }

        // counted from the text: Mono's GetLineFromCharIndex counts lines from 1
        public int CurrentLine { get { return LineFromPosition(SelectionStart); } }
        public int LineFromPosition(int pos) { return Text.Substring(0, Math.Max(0, Math.Min(pos, Text.Length))).Split('\n').Length - 1; }

        /// <summary>
        /// Text acts like All here and shows the text box's own menu, unlike ScintillaNET, which
        /// then shows its menu only for clicks on the text area.
        /// </summary>
        public void UsePopup(PopupMode mode)
        {
            if (mode == PopupMode.Never) ContextMenu = new ContextMenu();
            else ContextMenu = null;
        }

        /// <summary>
        /// Caret and anchor become one start and length, so which end holds the caret is lost,
        /// unlike ScintillaNET, which sets both as given.
        /// </summary>
        public void SetSelection(int caret, int anchor)
        {
            int start = Math.Max(0, Math.Min(caret, anchor));
            int end = Math.Min(Text.Length, Math.Max(caret, anchor));
            Select(start, Math.Max(0, end - start));
            ScrollToCaret();
        }

        public void SetSel(int start, int end) { SetSelection(start, end); }

        // Scintilla's undo history of its own changes, each the text before it (typed characters that follow on
        // join the last step); Undo and Redo replace only the changed part, so the caret stays there. (Mono's text
        // box keeps one step and gives a cut back short of its last character.)
        readonly Stack<string> undoTexts = new Stack<string>(), redoTexts = new Stack<string>();
        string lastText = "";
        bool undoing, typing;
        int typedAt = -1;
        public void EmptyUndoBuffer() { undoTexts.Clear(); redoTexts.Clear(); lastText = Text; }
        public new bool CanUndo { get { return undoTexts.Count > 0; } }
        public bool CanRedo { get { return redoTexts.Count > 0; } }
        public new void Undo() { if (CanUndo) Put(undoTexts.Pop(), redoTexts); }
        public void Redo() { if (CanRedo) Put(redoTexts.Pop(), undoTexts); }
        void Put(string r, Stack<string> other)
        {
            string t = Text;
            int s = 0, e = 0;
            while (s < t.Length && s < r.Length && t[s] == r[s]) s++;
            while (e < t.Length - s && e < r.Length - s && t[t.Length - 1 - e] == r[r.Length - 1 - e]) e++;
            other.Push(t);
            undoing = true; Select(s, t.Length - s - e); SelectedText = r.Substring(s, r.Length - s - e); undoing = false;
        }
        protected override void WndProc(ref Message m) { typing = m.Msg == 0x102; base.WndProc(ref m); typing = false; } // WM_CHAR
        protected override void OnTextChanged(EventArgs e)
        {
            if (!undoing && Text != lastText && !(typing && SelectionStart == typedAt + 1)) { undoTexts.Push(lastText); redoTexts.Clear(); }
            typedAt = typing ? SelectionStart : -1;
            lastText = Text;
            base.OnTextChanged(e);
        }

        // Modified compares against the text of the last save point.
        public void SetSavePoint() { savedText = Text; base.Modified = false; }
        public new bool Modified { get { return Text != savedText; } set { if (!value) SetSavePoint(); } }

        /// <summary>
        /// Setting this changes nothing shown in this stub, unlike ScintillaNET, where
        /// ViewWhitespace takes a WhitespaceMode and draws whitespace marks.
        /// </summary>
        public bool ViewWhitespace { get; set; }

        protected internal int MarkerFind(int fromLine, uint mask, int step)
        {
            int n = LinesText().Length;
            for (int i = fromLine; i >= 0 && i < n; i += step)
            {
                uint m;
                if (markers.TryGetValue(i, out m) && (m & mask) != 0) return i;
            }
            return -1;
        }

        public int CharPositionFromPoint(int x, int y) { return GetCharIndexFromPosition(new Point(x, y)); }

        public string GetWordFromPosition(int pos)
        {
            string t = Text;
            if (pos < 0 || pos > t.Length) return "";
            int s = pos, e = pos;
            while (s > 0 && (char.IsLetterOrDigit(t[s - 1]) || t[s - 1] == '_' || t[s - 1] == '$')) s--;
            while (e < t.Length && (char.IsLetterOrDigit(t[e]) || t[e] == '_' || t[e] == '$')) e++;
            return t.Substring(s, e - s);
        }
    }
}

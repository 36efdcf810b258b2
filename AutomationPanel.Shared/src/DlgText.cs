/*
 * Prompts for one line of text in a modal dialog with a given title, description and initial
 * value, and exposes the entry through Value. When CheckInvalidFileNameChars is set, any close
 * other than Cancel is blocked while the text holds characters that Path.GetInvalidFileNameChars
 * reports, and a message names them.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Console.Shared
{
    public partial class DlgText : XtraForm
    {
        // After OK, check file name for legel characters
        public bool CheckInvalidFileNameChars;
        /// <summary>
        /// Returns null when no invalid character occurs; otherwise each offending character
        /// appears once, in no set order. For example, "a/b/c" gives a single '/'.
        /// </summary>
        public static char[] FindInvalidFileNameChars(string NewValue)
        {
            HashSet<char> nv = NewValue.ToHashSet();
            HashSet<char> ibase = System.IO.Path.GetInvalidFileNameChars().ToHashSet();
            HashSet<char> invalid = ibase.Intersect(nv).ToHashSet();
            char[]? mismatch = null;
            if (invalid.Count > 0)
            {
                mismatch = invalid.ToArray<char>();
            }
            return mismatch;
        }
        public DlgText( string Title, string Description, string InitialValue)
        {
            InitializeComponent();
            Text = Title;
            labelDescription.Text = Description;
            textEdit1.Text = InitialValue;
            StartPosition = FormStartPosition.CenterParent;
            FormClosing += new FormClosingEventHandler(DlgText_FormClosing);
        }

        private void DlgText_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                // We skip verification if the user hit "cancel" button
                return;
            }

            if (CheckInvalidFileNameChars)
            {
                char[]? mismatch = FindInvalidFileNameChars(Value);
                if (mismatch != null)
                {
                    MessageBox.Show(string.Format(Resources.DLGTEXT_INVALID_CHARS, string.Concat(mismatch)), Text);
                    // Cancelling the close keeps the dialog open so the user can correct the text.
                    e.Cancel = true;
                }
            }
        }

        public string Value
        {
            get { return textEdit1.Text; }
            set { textEdit1.Text = value; }
        }
    }
}

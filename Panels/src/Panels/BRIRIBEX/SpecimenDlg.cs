/*
 * Collects a zip path for a BMS mapping export or import. The path is either typed or picked with
 * a browse button that opens a save or open dialog in the default specimen folder. The dialog
 * closes with OK only through OnOK: an empty path keeps it open, and for an import the file must
 * exist and its name without extension must match none of the names the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    /// <summary>Chooses the zip file of a BMS mapping export (save) or import (open).</summary>
    public class SpecimenDlg : DevExpress.XtraEditors.XtraForm
    {
        private readonly bool _export;
        private readonly List<string> _specimenNames;
        private readonly Label _desc = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly TextBox _path = new TextBox { Dock = DockStyle.Top };

        /// <summary>
        /// Read from the INI on every access, so a changed setting applies the next time the browse
        /// dialog opens.
        /// </summary>
        public static string DefaultPath { get { return INI.Read("", "$SUPPORTDIR\\Specimen", ""); } }
        public string ZipFilePath { get { return _path.Text; } set { _path.Text = value; } }
        public string Description { get { return _desc.Text; } set { _desc.Text = value; } }

        public SpecimenDlg(bool bExport, List<string> specimenNames = null)
        {
            _export = bExport;
            // A null list is replaced by an empty one, so an import then only checks that the file
            // exists.
            _specimenNames = specimenNames ?? new List<string>();
            Width = 420; Height = 160;
            Button browse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            browse.Click += OnBrowse;
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += OnOK;
            Controls.Add(_path);
            Controls.Add(_desc);
            Controls.Add(browse);
            Controls.Add(ok);
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            // An export asks for a place to save, an import for an existing file; both show only
            // .zip files.
            FileDialog dlg = _export ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            dlg.Filter = "Zip (*.zip)|*.zip";
            dlg.InitialDirectory = DefaultPath;
            if (dlg.ShowDialog(this) == DialogResult.OK) ZipFilePath = dlg.FileName;
        }

        /// <summary>An import needs an existing file whose specimen is on no other circuit.</summary>
        private void OnOK(object sender, EventArgs e)
        {
            if (ZipFilePath.Length == 0) return;
            if (!_export)
            {
                if (!File.Exists(ZipFilePath)) { MessageBox.Show(this, ZipFilePath); return; }
                // Example: a path ending in Cell01.zip is refused when the list holds cell01,
                // because the comparison ignores case; the message box shows only the path.
                if (_specimenNames.Exists(n => string.Equals(n, Path.GetFileNameWithoutExtension(ZipFilePath), StringComparison.OrdinalIgnoreCase))) { MessageBox.Show(this, ZipFilePath); return; }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

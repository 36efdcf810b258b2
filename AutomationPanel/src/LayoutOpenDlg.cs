/*
 * Lists the .layout files found in the support Layouts directory and, when asked, in an external
 * folder's Layouts subdirectory, and lets the user pick one. The constructor builds one LayoutRow
 * per distinct file name, sorts the rows and binds them to the tree list. Focusing a row records
 * its path, which callers read from SelectedLayoutFile after the dialog closes. A checkbox, whose
 * state is kept in the registry between runs, shows a second column with each layout's display
 * name, which a row reads from its XML file only when first asked for it.
 */
using Console.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Console
{
    /// <summary>
    /// Dialog to select a layout to open.
    /// </summary>
    public partial class LayoutOpenDlg : XtraForm
    {
        /// <summary>
        /// Registry value name under AppInfo.RegistryRoot; it holds "true" or "false" for the
        /// display-name checkbox.
        /// </summary>
        private const string _SettingName = "OpenLayoutShowDisplayName";

        /// <summary>
        /// Stays empty until a row gets focus, and goes back to empty when focus leaves every row.
        /// </summary>
        private string _SelectedLayoutFile = string.Empty;
        private string _LayoutDir = string.Empty;
        /// <summary>
        /// Stays empty unless the external folder was requested, is configured, and its Layouts
        /// subdirectory exists.
        /// </summary>
        private string _ExternalFolder = string.Empty;
        private List<LayoutRow> _Layouts = new List<LayoutRow>();

        /// <summary>
        /// One entry in the list; the tree list columns bind to FileName and DisplayName by field
        /// name.
        /// </summary>
        public class LayoutRow
        {
            private string _FilePath;
            private string _FileName;
            private string _DisplayName;
            public string FilePath
            {
                get => _FilePath;
                set
                {
                    _FilePath = value;
                    // Setting FilePath also derives FileName, so "...\Layouts\Pump.layout" gives
                    // "Pump".
                    _FileName = System.IO.Path.GetFileNameWithoutExtension(_FilePath);
                }
            }

            public string FileName => _FileName;
            public string DisplayName
            {
                get
                {
                    // Null means the file has not been read yet; once set, the value is cached and
                    // later calls skip the XML read.
                    if (_DisplayName == null)
                    {
                        //read the actual xml file to get the layout display name property.
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(_FilePath);
                            if (doc.SelectSingleNode("Layout/DisplayName") is XmlElement displayname)
                            {
                                _DisplayName = Translate.TranslateString(displayname.InnerText);
                            }
                        }
                        catch (Exception)
                        {

                        }

                        // A read or parse error, a missing element, or an empty translation all
                        // fall back to the file name.
                        if (string.IsNullOrEmpty(_DisplayName))
                        {
                            _DisplayName = _FileName;
                        }
                    }
                    return _DisplayName;
                }
            }
        }
        public LayoutOpenDlg(bool UseExternalFolder, string caption=null)
        {
            InitializeComponent();
            if(!string.IsNullOrEmpty(caption))
                this.Text = caption;

            List<String> paths = new List<string>();

            // The built-in directory is added first, so its files win over same-named files in the
            // external folder.
            _LayoutDir = INI.Read(null, "$SUPPORTDIR\\Layouts", "");
            paths.Add(_LayoutDir);

            if (UseExternalFolder)
            {
                _ExternalFolder = INI.Read("ExternalFolder", "", "").Trim();
                if (!string.IsNullOrEmpty(_ExternalFolder))
                {
                    _ExternalFolder = System.IO.Path.Combine(_ExternalFolder, "Layouts");
                    //if the directory doesn't exist, clear so that other functions dont read it.
                    if (System.IO.Directory.Exists(_ExternalFolder))
                    {
                        paths.Add(_ExternalFolder);
                    }
                    else
                    {
                        _ExternalFolder = string.Empty;
                    }
                }
            }
            // Names are compared case-insensitively, so an external "pump.layout" is skipped when
            // "Pump.layout" already came from the built-in directory.
            System.Collections.Generic.HashSet<string> addFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach(var dir in paths)
            {
                // Skipping a missing or empty path here keeps EnumerateFiles from throwing on a
                // directory that does not exist.
                if (!System.IO.Directory.Exists(dir))
                    continue;
                var files = System.IO.Directory.EnumerateFiles(dir, "*.layout");
                foreach(var fpath in files)
                {
                    var name = System.IO.Path.GetFileNameWithoutExtension(fpath);
                    if(addFiles.Add(name))
                    {
                        _Layouts.Add(new LayoutRow()
                        {
                            FilePath = fpath
                        });
                    }
                }
            }
            // Sorts case-insensitively by file name, whichever directory a file came from.
            _Layouts.Sort((x,y) => string.Compare(x.FileName, y.FileName, true));
            this.treeList1.DataSource = _Layouts;
            // The handlers are attached before the stored setting is applied, so a stored "true"
            // changes Checked and runs btnShowDisplayName_CheckedChanged, which shows the column.
            this.treeList1.FocusedNodeChanged += TreeList1_FocusedNodeChanged;
            this.btnShowDisplayName.CheckedChanged += btnShowDisplayName_CheckedChanged;

            object result = Registry.GetValue(AppInfo.RegistryRoot, _SettingName, "false");
            // Registry.GetValue returns null when the key itself is missing, which counts as
            // unchecked; a missing value gives the "false" default.
            var resultNm = result is null ? "" : result.ToString();

            this.btnShowDisplayName.Checked = string.Compare(resultNm, "true", true) == 0;
        }

        private void TreeList1_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            LayoutRow lrow = null;
            if(e.Node != null)
            {
                // GetRow with the node Id maps the focused node back to its bound LayoutRow.
                lrow = this.treeList1.GetRow(e.Node.Id) as LayoutRow;
            }
            _SelectedLayoutFile = lrow != null ? lrow.FilePath : string.Empty;
        }

        private void btnShowDisplayName_CheckedChanged(object sender, EventArgs e)
        {
            bool display = this.btnShowDisplayName.Checked;
            // BeginUpdate and EndUpdate batch the column and header changes into one redraw.
            this.treeList1.BeginUpdate();
            //use visibility to ensure sorting works as desired.
            this.colDisplayName.Visible = display;
            this.treeList1.OptionsView.ShowColumns = display;
            this.treeList1.EndUpdate();
            // Written on every change, so the next dialog opens with the same choice.
            Registry.SetValue(AppInfo.RegistryRoot, _SettingName, display ? "true" : "false");
        }

        /// <summary>
        /// Gets the selected layout file.
        /// </summary>
        public string SelectedLayoutFile => _SelectedLayoutFile;

    }
}

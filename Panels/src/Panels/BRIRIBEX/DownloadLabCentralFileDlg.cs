/*
 * Lets the user pick one file from a LabCentral folder and hands back its name and last write
 * time. The caller must set strFileType before showing the dialog, because the Load handler uses
 * it to resolve the remote folder, fetch the file list as XML through ConsoleNativeUtil and fill
 * the list box. On OK the selected index reads the name and time back from _files, which is filled
 * in step with the list box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    /// <summary>
    /// Picks a file of the lab server (LabCentral) folder for strFileType ("Schedule" or
    /// "Specimen"): the files the server lists (elements with a name attribute, optional lastwrite).
    /// </summary>
    public class DownloadLabCentralFileDlg : DevExpress.XtraEditors.XtraForm
    {
        public string strFileType = "";
        public Control parenCtrl;
        public string strSelectedFile = "";
        public DateTime? SelectedLastWriteTime;
        /// <summary>
        /// Kept in the same order as _list.Items, so one list index reads both the name and its
        /// optional time.
        /// </summary>
        private readonly List<KeyValuePair<string, DateTime?>> _files = new List<KeyValuePair<string, DateTime?>>();
        private readonly ListBox _list = new ListBox { Dock = DockStyle.Fill };

        public DownloadLabCentralFileDlg()
        {
            StartPosition = FormStartPosition.CenterParent;
            Width = 400; Height = 300;
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) =>
            {
                // With no selection the click does nothing and the dialog stays open.
                if (_list.SelectedIndex < 0) return;
                strSelectedFile = _files[_list.SelectedIndex].Key;
                SelectedLastWriteTime = _files[_list.SelectedIndex].Value;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(_list);
            Controls.Add(ok);
            Load += (s, e) => LoadFiles();
        }

        private void LoadFiles()
        {
            Text = strFileType;
            StringBuilder folder = new StringBuilder(1024);
            // The XML reply is written into this buffer, and its capacity of 1 << 20 (1,048,576
            // characters) is passed to GetLabCentralFiles as the size limit.
            StringBuilder xml = new StringBuilder(1 << 20);
            // If either native call fails, the message is shown and the list stays empty, so OK
            // can never set a file.
            if (!ConsoleNativeUtil.GetLabCentralRemoteFolderName(strFileType, folder) ||
                !ConsoleNativeUtil.GetLabCentralFiles(folder.ToString(), xml, xml.Capacity))
            {
                MessageBox.Show(this, "LabCentral: not connected", Text);
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml.ToString());
            // Every element anywhere in the reply that has a name attribute becomes one entry,
            // whatever its tag.
            foreach (XmlElement el in doc.SelectNodes("//*[@name]"))
            {
                DateTime t;
                // A missing or unparsable lastwrite attribute gives a null time instead of
                // failing.
                _files.Add(new KeyValuePair<string, DateTime?>(el.GetAttribute("name"),
                    DateTime.TryParse(el.GetAttribute("lastwrite"), out t) ? t : (DateTime?)null));
                _list.Items.Add(el.GetAttribute("name"));
            }
        }
    }
}

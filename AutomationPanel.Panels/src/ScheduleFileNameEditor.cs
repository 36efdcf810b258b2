/*
 * Customizes the file picker used to edit a schedule file name. The dialog allows a single file,
 * opens in the table folder read from the INI settings, and filters on schedule files. A chosen
 * file inside that folder is stored as a bare file name, while a file anywhere else keeps its full
 * path.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

namespace Console
{
    public class ScheduleFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);
            openFileDialog.Multiselect = false;

            string TableFilePath = Shared.INI.Read("TableFilePath", @"$SUPPORTDIR\Schedules", null);

            openFileDialog.InitialDirectory = TableFilePath;
            openFileDialog.Filter = "Schedule|*.sc2|All|*.*";
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object result = base.EditValue(context, provider, value);

            if (result == null)
                return null;

            // Remove path if our path
            string TableFilePath = Shared.INI.Read("TableFilePath", @"$SUPPORTDIR\Schedules", "");
            string FilePath = result.ToString();
            int LastBackslash = FilePath.LastIndexOf("\\");
            // The folder part before the last backslash is compared case-insensitively with the
            // INI folder. For example, with a folder setting of C:\S, choosing c:\s\a.sc2 returns
            // a.sc2, while choosing C:\T\a.sc2 returns the full path unchanged.
            if ((LastBackslash != -1) && String.Compare(FilePath.Substring(0, LastBackslash), TableFilePath, true) == 0)
                return Path.GetFileName(result.ToString());

            return result;
        }

    }
}

/*
 * Configures the base file collection for set value tables with "DigitalOutConds", the "*.dco"
 * pattern and "NewSetValueTable". Deleting a table also removes its entry from OUTPUTDELAYS.INI. A
 * name-in-use check also looks at VCL scripts, so a table cannot take a script's name.
 */
using Console.Shared;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolutionData
{
    public class SetValueTablesCollection : SolutionFileCollection<SetValueTables>
    {
        public SetValueTablesCollection() : base(
            "DigitalOutConds",
            "*.dco",
            "NewSetValueTable",
            false,
            true,
            false,
            false,
            false,
            -1,
            false,
            int.MaxValue
            )
        {
        }

        protected override void FileDeleted(string FilePath)
        {
            // The INI key is the deleted file's name without its extension.
            string valueName = Path.GetFileNameWithoutExtension(FilePath);
            string path = Path.Combine(Solution.Dir, "OUTPUTDELAYS.INI");
            Console.Shared.INI.Remove("", valueName, path);
        }

        public override object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            var item = base.FindItem(SubDirAndName, Reason);
            // When no table has the name and the check is for name-in-use, a VCL script with that
            // name is returned as an Exception carrying the procedure name-in-use message.
            if (item == null && Reason == FindItemReason.NameInUse)
            {
                item = Solution.VCLScripts.FindItem(SubDirAndName, FindItemReason.NameInUse);
                var script = item as Script;
                if (script != null)
                {
                    item = new Exception(string.Format(Resources.ERR_RENAME_NAME_IN_USE_PROCEDURE, Path.GetFileName(SubDirAndName)));
                }
            }
            return item;
        }
    }
}

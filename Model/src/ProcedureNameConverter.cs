/*
 * Offers the names of all .tsc files under the test folder of the support directory, subfolders
 * included, as dropdown choices for a string property, sorted and without extensions; typing other
 * text stays allowed because the list is not exclusive.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System;
using System.Windows.Forms.Design;

namespace Model
{
    public class ProcedureNameConverter : StringConverter
    {
        /// <summary>
        /// Filled on the first request and kept for this converter instance, so files added later
        /// are not listed by it.
        /// </summary>
        private string[] m_procedureArray;

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (m_procedureArray == null)
                m_procedureArray = GetProcedureArray();

            return new TypeConverter.StandardValuesCollection(m_procedureArray);
        }

        private string[] GetProcedureArray()
        {
            //サポートフォルダ配下にあるファイルを取得
            var filePaths = Directory.GetFiles(FileUtility.GetiTestMacroAbsolutePath("$SUPPORTDIR\\test"), "*.tsc", SearchOption.AllDirectories);

            //パスからファイル名のみ取得
            for (var i = 0; i < filePaths.Length; ++i)
            {
                filePaths[i] = Path.GetFileNameWithoutExtension(filePaths[i]);
            }

            //ファイル名でソート
            Array.Sort(filePaths);

            return filePaths;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }
}

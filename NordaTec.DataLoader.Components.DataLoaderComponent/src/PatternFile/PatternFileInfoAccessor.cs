/*
 * Reads the structure of an MDF/MF4 or MAT pattern file through the native DLLib info API and
 * returns it as an MdfFileInfo or MatFileInfo. The returned object has to be type-checked by the
 * caller. A missing file or any other extension throws an exception with a localized message.
 * Errors from the native library do not throw. They are stored in ErrNum/ErrMsg on the file, group
 * or variable entry, so the caller still gets a partial result.
 */
using System;
using System.IO;
using System.Text;

namespace NordaTec.DataLoader.Components.DataLoaderComponent.PatternFile
{
    internal class PatternFileInfoAccessor
    {
        internal static object GetPatternFileInfo(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new Exception(Properties.Resources.TextFileNotExist);
            }
            
            // The extension is lowercased first, so ".MF4" and ".Mat" are accepted as well.
            string ext = Path.GetExtension(filePath).ToLower();
            if (".mdf" == ext || ".mf4" == ext)
            {
                return GetMdfInfo(filePath);
            }
            else if (".mat" == ext)
            {
                return GetMatInfo(filePath);
            }
            else
            {
                throw new Exception(Properties.Resources.TextFileFormatNotSupportShort);
            }
        }

        private static MdfFileInfo GetMdfInfo(string filePath)
        {
            try
            {
                MdfFileInfo info = new MdfFileInfo();
                int numGroup = 0;
                int ret = DLLib.dlapi_open_mdf_for_get_info(filePath, ref numGroup);
                if (ret < 0)
                {
                    info.ErrNum = ret;
                    info.ErrMsg = DLComponentError.GetErrMsg(ret);
                    return info;
                }
                for (int i = 0; i < numGroup; i++)
                {
                    var group = new MdfGroupInfo();
                    group.GroupId = i;
                    // The group name buffer holds 32 characters, and its capacity is passed as the
                    // length limit.
                    var sbGroup = new StringBuilder(32);
                    int numChs = 0;
                    ret = DLLib.dlapi_get_mdf_group_info(i, sbGroup, sbGroup.Capacity, ref numChs);
                    // A failed group is still added to GroupList with its GroupId and error, but
                    // it has no name and no channels, so GroupList indexes stay equal to group
                    // numbers.
                    if(ret < 0)
                    {
                        group.ErrNum = ret;
                        group.ErrMsg = DLComponentError.GetErrMsg(ret);
                    }
                    else
                    {
                        group.GroupName = sbGroup.ToString();
                        group.NumChs = numChs;
                        for(int j=0;j < numChs;j++)
                        {
                            var sbCh = new StringBuilder(32);
                            // This call receives only the channel index j and is made right after
                            // the group query of the same iteration.
                            ret = DLLib.dlapi_get_mdf_ch_info(j, sbCh, sbCh.Capacity);
                            if(ret < 0)
                            {
                                // An empty name keeps ChNameList aligned with channel numbers. For
                                // example, with 3 channels where channel 1 fails, the list is
                                // ["a", "", "c"].
                                group.ChNameList.Add("");
                            }
                            else
                            {
                                group.ChNameList.Add(sbCh.ToString());
                            }
                        }
                    }
                    info.GroupList.Add(group);
                }
                return info;
            }
            finally
            {
                DLLib.dlapi_close_mdf_for_get_info();
            }
        }

        private static MatFileInfo GetMatInfo(string filePath)
        {
            MatFileInfo info = new MatFileInfo();
            int numVar = 0;
            int ret = 0;
            ret = DLLib.dlapi_open_mat_for_get_info(filePath, ref numVar);
            if (ret < 0)
            {
                info.ErrNum = ret;
                info.ErrMsg = DLComponentError.GetErrMsg(ret);
                return info;
            }
            for (int i=0; i < numVar; i++)
            {
                var var = new MatVarInfo();
                var sb = new StringBuilder(32);
                int rows = 0;
                int cols = 0;
                var.VarId = i;
                ret = DLLib.dlapi_get_mat_var_info(i, sb, sb.Capacity, ref rows, ref cols);
                // On failure the error is recorded, but the name, rows and cols are still copied
                // from whatever the buffer and counters hold, which can be empty or 0.
                if(ret < 0)
                {
                    var.ErrNum = ret;
                    var.ErrMsg = DLComponentError.GetErrMsg(ret);
                }
                var.VarName = sb.ToString();
                var.NumRows = rows;
                var.NumCols = cols;
                info.VarList.Add(var);
            }
            return info;
        }
    }
}

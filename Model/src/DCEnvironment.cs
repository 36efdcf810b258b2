/*
 * Builds English and Japanese help paths by appending fixed relative names to the help base
 * folders that calneNixEnvironment exposes. Each property reads the level below it. A null base
 * folder therefore makes both the folder and the mapping dialog page path null, instead of a
 * relative path.
 */
using System;

namespace Model
{
    /// <summary>
    /// 各プロジェクト用の環境定義クラス。
    /// </summary>
    static class DCEnvironment
    {
        /// <summary>
        /// ヘルプのEディレクトリ名
        /// </summary>
        public const String HelpEDirName = @"calneNix-DCHelp-E";

        /// <summary>
        /// ヘルプのJディレクトリ名
        /// </summary>
        public const String HelpJDirName = @"calneNix-DCHelp-J";

        /// <summary>
        /// HTMLヘルプのマッピングダイアログ（英語）ファイル名
        /// </summary>
        public const String HelpEHtmMappingDialogFileName = @"Content\Software\calneNix\EN-MappingDialog.htm";

        /// <summary>
        /// HTMLヘルプのマッピングダイアログ（日本語）ファイル名
        /// </summary>
        public const String HelpJHtmMappingDialogFileName = @"Content\Software\calneNix\JP-MappingDialog.htm";

        /// <summary>
        /// ヘルプのE用ベースディレクトリ。
        /// </summary>
        public static String HelpEDir
        {
            get
            {
                // Null is passed through so callers can tell a missing base folder apart from a
                // real path. The property is recomputed on every read.
                if (calneNixEnvironment.WWWHelpDir == null)
                {
                    return null;
                }
                // Example: with base "C:\Help" this gives "C:\Help\calneNix-DCHelp-E".
                return calneNixEnvironment.WWWHelpDir + "\\" + HelpEDirName;
            }
        }

        /// <summary>
        /// ヘルプのJ用ベースディレクトリ。
        /// </summary>
        public static String HelpJDir
        {
            get
            {
                if (calneNixEnvironment.WWWjaHelpDir == null)
                {
                    return null;
                }
                // Example: with base "D:\Help\ja" this gives "D:\Help\ja\calneNix-DCHelp-J".
                return calneNixEnvironment.WWWjaHelpDir + "\\" + HelpJDirName;
            }
        }

        /// <summary>
        /// HTMLヘルプ（E）のMappingDialogフルパス取得。
        /// </summary>
        public static String HelpEHtmMappingDialogPath
        {
            get
            {
                // HelpEDir is evaluated twice here, once for the null check and once for the
                // result.
                if (HelpEDir == null)
                {
                    return null;
                }
                // Example: "C:\Help\calneNix-DCHelp-E\Content\Software\calneNix\EN-MappingDialog.htm".
                return HelpEDir + "\\" + HelpEHtmMappingDialogFileName;
            }
        }
        /// <summary>
        /// HTMLヘルプ（J）のMappingDialogフルパス取得。
        /// </summary>
        public static String HelpJHtmMappingDialogPath
        {
            get
            {
                // Returns null whenever WWWjaHelpDir is null, because HelpJDir returns null in
                // that case.
                if (HelpJDir == null)
                {
                    return null;
                }
                return HelpJDir + "\\" + HelpJHtmMappingDialogFileName;
            }
        }
    }
}

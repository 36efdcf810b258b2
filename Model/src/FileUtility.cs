/*
 * Resolves and reshapes file paths that may carry two kinds of macro. Folder macros such as
 * $SUPPORTDIR\ are resolved through ImportedAPI.INIReadEx, and channel macros written %<name>% are
 * replaced by the string value read from the RDB for that name. GetAbsolutePath chains both
 * resolutions. GetExtension, ChangeExtension and GetDirectoryPath split strings by hand when a
 * path holds a channel macro or characters that System.IO.Path rejects, and use System.IO.Path
 * otherwise. ReadUserVariables reads a Shift_JIS list of channel names and pairs each with its
 * current RDB value, and CreateFile writes Shift_JIS text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Model
{
    public class FileUtility
    {
        /// <summary>
        /// Folder macro prefixes. The folder constants below are built by concatenating onto these,
        /// so each expands to a path under the resolved folder.
        /// </summary>
        public const string calneNixMacro_SYSTEMDir = @"$SYSTEMDIR\";
        public const string calneNixMacro_SUPPORTDir = @"$SUPPORTDIR\";
        public const string calneNixMacro_DATADir = @"$DATADIR\";

        /// <summary>
        /// 実行フォルダ
        /// </summary>
        public const string calneNixMacro_EXECUTEDir = @"$EXECUTEDIR\";

        /// <summary>
        /// VXItime関連のファイルを格納するディレクトリ
        /// </summary>
        public const string calneNixMacro_VXIDir = calneNixMacro_SUPPORTDir + @"VXI";

        /// <summary>
        /// DBルートフォルダ
        /// </summary>
        public const string calneNixMacro_DB = calneNixMacro_SUPPORTDir + @"DB";

        /// <summary>
        /// ヘッダーファイルフォルダ
        /// </summary>
        public const string k_akaFolderPath = calneNixMacro_SUPPORTDir + @"DB\Customer";

        /// <summary>
        /// エイリアスファイルフォルダ
        /// </summary>
        public const string k_aliasFolderPath = calneNixMacro_SUPPORTDir + @"DB\Alias";

        /// <summary>
        /// プロシージャフォルダ
        /// </summary>
        public const string k_procedureFolderPath = calneNixMacro_SUPPORTDir + @"test";

        /// <summary>
        /// ログフォルダ
        /// </summary>
        public const string k_logsFolderPath = calneNixMacro_SUPPORTDir + @"logs";

        /// <summary>
        /// UserVariableList(デフォルト)
        /// </summary>
        public const string k_defaultUVLMacro = "<default>";

        public const string DriverConfigRootFolderPath = calneNixMacro_SUPPORTDir + @"AD-XPRTS";

        /// <summary>
        /// The pattern is lazy, so "%&lt;A&gt;%\x\%&lt;B&gt;%" gives one match for each
        /// macro.
        /// </summary>
        private static Regex k_channelFromatRegex = new Regex(@"%<.*?>%", RegexOptions.IgnoreCase);
        
        /// <summary>
        /// Greedy, unlike k_channelFromatRegex. In IsInvalidFile it turns
        /// "%&lt;A&gt;%\x\%&lt;B&gt;%.txt" into "channel.txt", replacing everything from the first
        /// "%&lt;" to the last "&gt;%" with one word.
        /// </summary>
        private const string k_format_channel = @"%<.*>%";

        private static char[] k_invalidPathChar = Path.GetInvalidPathChars();

        private static char[] k_invalidFileChar = Path.GetInvalidFileNameChars();

        private const String k_Varlists = "Varlists";

        /// <summary>
        /// Shared by ReadUserVariables. CreateFile looks up its encoding separately by name.
        /// </summary>
        public static readonly Encoding k_encording_ShiftJIS = Encoding.GetEncoding("Shift_JIS");

        //指定されたファイルパスからファイルの絶対パスを取得します。
        //iTestマクロ、チャンネルマクロの双方を変換します
        public static string GetAbsolutePath(string path)
        {
            // calneNix macros are expanded before channel macros, so a channel macro produced by the
            // first step is still resolved.
            path = GetiTestMacroAbsolutePath(path);
            // Null or empty input passes through both steps unchanged.
            path = GetChannelAbsolutePath(path);
            return path;
        }

        //指定されたファイルパスのiTestマクロを変換して絶対パスを取得します。
        public static String GetiTestMacroAbsolutePath(String filePath)
        {
            String ret = filePath;

            if (String.IsNullOrEmpty(ret))
            {
                return ret;
            }
            // "<default>"の場合はデフォルトのユーザー変数リストが使用される。
            if (String.Compare(filePath, k_defaultUVLMacro, true) == 0)
            {
                ret = GetLastUserVariableListPath();
            }
            else
            {
                // "$"から始まる文字列の時はINIReadExの変換内容を見て返す
                StringBuilder sb = new StringBuilder(521);
                // The buffer is passed with its own capacity as the size limit, and whatever the
                // call writes there becomes the returned path.
                ImportedAPI.INIReadEx("", "", ret, sb, sb.Capacity, null);

                ret = sb.ToString();
            }
            return ret;
        }

        /// <summary>
        /// iTestマクロ付きファイルパスへの変換
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>iTestマクロ付きファイルパス</returns>
        public static string ConvertToiTestMacroPath(string filePath)
        {
            return ImportedAPI.ConvertToiTestMacro(filePath);
        }

        /// <summary>
        /// 最後に指定したUVLファイルのパスを取得します
        /// </summary>
        /// <returns>最後に指定したUVLファイルのパス</returns>
        public static string GetLastUserVariableListPath()
        {
            StringBuilder varsPath = new StringBuilder(512);
            // Varlistsフォルダのパス
            ImportedAPI.INIReadEx(null, null, calneNixMacro_SUPPORTDir + k_Varlists + @"\", varsPath, varsPath.Capacity, null);
            string path = varsPath.ToString();

            // 最後に指定したUVLファイルのファイル名
            path = Path.Combine(path, Console.Shared.INI.Read("LastUserVariableList", path, ""));

            // With an empty stored name, Path.Combine returns the folder path alone, so callers
            // get a folder rather than a file.
            return path;
        }

        //指定されたファイルパスからファイルの絶対パスを取得します。
        //チャンネルマクロの変換内容をRDBに登録されたチャンネルで変換されたものを返す。
        public static string GetChannelAbsolutePath(string path)
        {
            string mapFile = path;

            if (String.IsNullOrEmpty(mapFile))
            {
                return mapFile;
            }

            // Lazy matching gives one match per macro. For example, "%<Dir>%\%<Sub>%\a.map" yields
            // "%<Dir>%" and "%<Sub>%".
            MatchCollection matches = k_channelFromatRegex.Matches(mapFile);
            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    // Strips the delimiters to get the channel name, so "%<Dir>%" is looked up as
                    // "Dir".
                    string replaceString = Console.Shared.RDB.RDBGetHandleReadStr(match.Value.Replace("%<", string.Empty).Replace(">%", string.Empty));
                    // A macro whose channel read gives null or empty stays in the path as written.
                    if (!string.IsNullOrEmpty(replaceString))
                    {
                        // String.Replace swaps every occurrence, so a macro used twice is resolved
                        // by its first match and later matches find nothing left to replace.
                        mapFile = mapFile.Replace(match.Value, replaceString);
                    }
                }
            }
            return mapFile;
        }

        //Pathで無効になる文字列が含まれていないか、ファイル名部分に無効になる文字列が含まれていないかの検証
        public static bool IsInvalidFile(string path)
        {
            // Channel macros are first replaced by a plain word so their '<' and '>' are not
            // counted as invalid. A null path throws from Regex.Replace before any check runs.
            bool isInvalid = false;
            // 指定パスにチャンネルマクロがあるならば固定文字列に置き換えてからチェックを行う
            string channelConverted = Regex.Replace(path, k_format_channel, "channel");

            string fileName = string.Empty;
            // Path.GetFileName can throw on characters it rejects. The exception is swallowed,
            // fileName stays empty, and only the whole-path check decides.
            try
            {
                fileName = Path.GetFileName(channelConverted);
            }
            catch
            {
            }
            // The whole path is checked first, and the file name only when the path passes,
            // because the file name character set is stricter than the path set.
            if (channelConverted.IndexOfAny(k_invalidPathChar) > -1)
            {
                isInvalid = true;
            }
            else if (!string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(k_invalidFileChar) > -1)
            {
                isInvalid = true;
            }
            return isInvalid;
        }

        //指定するファイルパスにチャンネルマクロの有無を確認する
        public static bool IsContainsChannelMacro(string path)
        {
            // Used as the switch between hand splitting and System.IO.Path in the helpers below. A
            // null path throws.
            return k_channelFromatRegex.Matches(path).Count > 0;
        }

        //拡張子チェック
        public static bool IsUVL(string headerFilePath)
        {
            bool isUVL = false;
            // "<default>" counts as a user variable list before any extension check, since it has
            // no extension. A null path throws here.
            if (headerFilePath.Equals(k_defaultUVLMacro, StringComparison.CurrentCultureIgnoreCase))
            {
                isUVL = true;
            }
            else if (FileUtility.GetExtension(headerFilePath).Equals(".uvl", StringComparison.CurrentCultureIgnoreCase))
            {
                isUVL = true;
            }
            return isUVL;
        }

        //ユーザー変数リストを読み込み、各チャンネルを「名前=値」の形式で返す
        public static string[] ReadUserVariables(string headerFilePath)
        {
            // Each output line is "name=value", and the value is empty when the read fails. Lines
            // from a non-UVL file whose channel is unknown are kept unchanged.
            List<string> list = new List<string>();
            try
            {
                //デフォルトの場合
                if (headerFilePath.Equals(k_defaultUVLMacro, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The macro is replaced by the last chosen list file. A missing file gives an
                    // empty array rather than an error.
                    headerFilePath = GetLastUserVariableListPath();
                }

                if (File.Exists(headerFilePath))
                {
                    using (StreamReader sr = new StreamReader(headerFilePath, k_encording_ShiftJIS))
                    {
                        bool isUVL = IsUVL(headerFilePath);
                        // ファイルの終端まで読み込む
                        while (!sr.EndOfStream)
                        {
                            String line = sr.ReadLine();
                            // .uvlの場合はタブ区切りの先頭(チャンネル名)のみ取得する
                            if (isUVL)
                            {
                                // Example: "Speed\t10\tkm/h" is reduced to "Speed". Other files
                                // use the whole line as the channel name.
                                line = line.Split('\t')[0];
                            }

                            short chanType = Console.Shared.RDB.GetChannelType(line);
                            if (chanType > 0)
                            {
                                string value = string.Empty;
                                // 文字列型チャンネルの場合
                                if (chanType == 11)
                                {
                                    value = Console.Shared.RDB.RDBGetHandleReadStr(line);
                                }
                                // 数値型チャンネルの場合
                                else
                                {
                                    double value_double = 0;
                                    // A return of 0 is treated as success. Any other return leaves
                                    // value empty, giving "name=".
                                    if (Console.Shared.RDB.RDBGetHandleRead(line, "dEU", ref value_double) == 0)
                                    {
                                        value = value_double.ToString();
                                    }
                                }
                                // チャンネル名 + "=" + 値の形式にする
                                line += "=" + value.ToString();
                            }
                            // チャンネルが存在しない場合、UVL形式なら値無しとして"="を付加する
                            else if (isUVL == true)
                            {
                                // Only UVL lines get the bare "=", so every UVL entry has the
                                // name=value shape.
                                line = line + "=";
                            }
                            list.Add(line);
                        }
                    }
                }

                return list.ToArray();
            }
            catch (SystemException)
            {
                // Any SystemException, including I/O errors and a null path, surfaces as
                // ArgumentException with a fixed message and without the original as inner
                // exception.
                throw new ArgumentException("failed in the setting of the header file");
            }
        }

        public static void CreateFile(string outputFilePath, string lines)
        {
            if (!string.IsNullOrEmpty(outputFilePath))
            {
                string folderPath = Path.GetDirectoryName(outputFilePath);
                // Missing parent folders are created first, because File.WriteAllText does not
                // create them. A bare file name has no folder part and is written relative to the
                // current directory.
                if (!string.IsNullOrEmpty(folderPath) && !Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                // ヘッダファイルを出力します。
                File.WriteAllText(outputFilePath, lines, Encoding.GetEncoding("Shift-JIS"));
            }
        }

        public static string GetExtension(string path)
        {
            string rtnVal = string.Empty;

            // Example: "%<Dir>%\log.old.csv" splits on every dot and returns ".csv". A path
            // without a dot returns an empty string.
            if (IsContainsChannelMacro(path) || IsInvalidFile(path))
            {
                string[] str = path.Split(new string[] { "." }, StringSplitOptions.None);
                if (str.Length > 1)
                {
                    rtnVal = "." + str[str.Length - 1];
                }
            }
            else
            {
                rtnVal = Path.GetExtension(path);
            }

            return rtnVal;
        }

        //指定するファイルパスにチャンネルマクロ・Path無効文字列が含まれてるかで振り分けて拡張子を変更
        public static string ChangeExtension(string fileName, string extension)
        {
            string rtnPath = fileName;
            if (IsContainsChannelMacro(fileName) || IsInvalidFile(fileName))
            {
                string[] str = fileName.Split(new string[] { "." }, StringSplitOptions.None);
                if (str.Length > 1)
                {
                    // 先頭にドットを含んでいるなら削除しておく
                    if (extension.StartsWith("."))
                    {
                        // The dot is dropped because string.Join puts it back, so "%<A>%.txt" with
                        // ".csv" becomes "%<A>%.csv".
                        extension = extension.Substring(1);
                    }
                    str[str.Length - 1] = extension;
                    rtnPath = string.Join(".", str);
                }
            }
            else
            {
                rtnPath = Path.ChangeExtension(fileName, extension);
            }

            return rtnPath;
        }

        //指定するファイルパスにチャンネルマクロ・Path無効文字列が含まれてるかで振り分けて親ディレクトリを取得
        public static string GetDirectoryPath(string fileName)
        {
            string rtnPath = fileName;
            // Example: "%<A>%\sub\f.txt" gives "%<A>%\sub". A name without '\' is returned
            // unchanged here, while Path.GetDirectoryName gives an empty string for a plain
            // "f.txt".
            if (IsContainsChannelMacro(fileName) || IsInvalidFile(fileName))
            {
                string[] str = fileName.Split(new string[] { @"\" }, StringSplitOptions.None);
                if (str.Length > 1)
                {
                    rtnPath = String.Join(@"\", str, 0, str.Length - 1);
                }
            }
            else
            {
                rtnPath = Path.GetDirectoryName(fileName);
            }
            return rtnPath;
        }

        #region マクロ展開付きの絶対パス取得

        /// <summary>
        /// Resolves a relative path to a full one while keeping channel macros unresolved. Each
        /// distinct macro is swapped for a placeholder CHANNELMACRO0, CHANNELMACRO1 and so on,
        /// Path.GetFullPath runs on the legal result, and the placeholders are then swapped back.
        /// </summary>
        public static string GetFullPathWithChannelMacro(string filePath)
        {
            string rtnPath = filePath;
            const string macroFormat = "CHANNELMACRO";
            int index = 0;
            if (string.IsNullOrEmpty(rtnPath))
            {
                return rtnPath;
            }

            Dictionary<string, string> convertMacro = new Dictionary<string, string>();
            if (IsContainsChannelMacro(rtnPath))
            {
                MatchCollection matches = k_channelFromatRegex.Matches(rtnPath);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                    {
                        // A repeated macro was already replaced everywhere by the first Replace,
                        // so it keeps its first placeholder and does not use up an index.
                        if (convertMacro.ContainsKey(match.Value))
                        {
                            continue;
                        }
                        var convertStr = macroFormat + (index++).ToString();
                        rtnPath = rtnPath.Replace(match.Value, convertStr);
                        convertMacro.Add(match.Value, convertStr);
                    }
                }
            }
            // Relative parts are resolved against the current directory. For example,
            // "%<A>%\f.txt" becomes "<current dir>\CHANNELMACRO0\f.txt" here and then "<current
            // dir>\%<A>%\f.txt".
            rtnPath = Path.GetFullPath(rtnPath);

            foreach (var pair in convertMacro)
            {
                rtnPath = rtnPath.Replace(pair.Value, pair.Key);
            }

            return rtnPath;
        }
        #endregion
    }

}

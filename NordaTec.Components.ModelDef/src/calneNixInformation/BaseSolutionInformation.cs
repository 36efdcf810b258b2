/*
 * Holds a solution's directories and the parsed lines of its Config.drv, and answers section and
 * keyword lookups on them. Either Initialize overload fills the directory fields and then calls
 * the virtual MakeDriverInfo. That reads Config.drv from the support directory into a ConfigDrv,
 * which is a list of ConfigDrvEntry in file order. Each ConfigDrvEntry splits a line into section,
 * keyword, value and merge by a regular expression, or keeps the raw text when the line does not
 * fit. The lookup methods return null while no ConfigDrv exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
    /// <summary>
    /// TDP1.Qのソリューションの情報を管理を行います。
    /// </summary>
    internal class BaseSolutionInformation
    {
        #region 変数宣言

        /// <summary>
        /// SupportDir
        /// </summary>
        protected string mSupportDir;

        /// <summary>
        /// SystemDir
        /// </summary>
        protected string mSystemDir;

        /// <summary>
        /// ExecuteDir
        /// </summary>
        protected string mExecuteDir;

        /// <summary>
        /// DataDir
        /// </summary>
        protected string mDataDir;

        /// <summary>
        /// LogsDir
        /// </summary>
        protected string mLogsDir;

        /// <summary>
        /// SolutiuonName
        /// </summary>
        protected string mSolutiuonName;

        /// <summary>
        /// ConfigDrv
        /// </summary>
        protected ConfigDrv mConfigDrv;
        #endregion

        #region プロパティ
        /// <summary>
        /// SystemDir
        /// </summary>
        public string SystemDir
        {
            get
            {
                return mSystemDir;
            }
        }

        /// <summary>
        /// SupportDir
        /// </summary>
        public string SupportDir
        {
            get
            {
                return mSupportDir;
            }
        }

        /// <summary>
        /// DataDir
        /// </summary>
        public string DataDir
        {
            get
            {
                return mDataDir;
            }
        }

        /// <summary>
        /// ExecuteDir
        /// </summary>
        public string ExecuteDir
        {
            get
            {
                return mExecuteDir;
            }
        }

        /// <summary>
        /// LogsDir
        /// </summary>
        public string LogsDir
        {
            get
            {
                return mLogsDir;
            }
        }

        /// <summary>
        /// SolutiuonName
        /// </summary>
        public string SolutiuonName
        {
            get
            {
                return mSolutiuonName;
            }
        }

        /// <summary>
        /// ConfigDrv Last write time
        /// </summary>
        public DateTime ConfigDrvLastWriteTime
        {
            get
            {
                // mConfigDrv is null before MakeDriverInfo runs. After a failed read it is an
                // empty ConfigDrv, whose LastWriteTime is also MinValue.
                if (mConfigDrv == null)
                {
                    return DateTime.MinValue;
                }
                return mConfigDrv.LastWriteTime;
            }
        }
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="configIni">ADTフォルダーのConfig.ini情報</param>
        /// <returns>失敗：-1，成功：0</returns>
        public int Initialize(ConfigIni configIni)
        {
            // This overload leaves mLogsDir and mSolutiuonName null.
            mSupportDir = configIni.SupportDir;
            mSystemDir = configIni.SystemDir;
            mDataDir = configIni.DataDir;
            mExecuteDir = configIni.ExecuteDir;

            if (MakeDriverInfo() != 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="solutionPath">ユーザソリューションのパス</param>
        /// <param name="systemDir">適用されているデータを格納しているフォルダ</param>
        /// <param name="dataDir">適用されているデータを格納しているフォルダ</param>
        /// <returns>失敗：-1，成功：0</returns>
        public int Initialize(string solutionPath, string systemDir, string dataDir)
        {
            mSystemDir = systemDir;
            mDataDir = dataDir;
            mExecuteDir = Path.Combine(mSystemDir, "Execute");
            mLogsDir = Path.Combine(solutionPath, "logs");

            // The name is the text after the last backslash, so "C:\Solutions\Line1" gives
            // "Line1". A path without a backslash gives index -1 and so the whole string, and a
            // trailing backslash gives "".
            int index = solutionPath.LastIndexOf(@"\");
            mSolutiuonName = solutionPath.Substring(index + 1);
            // In this overload the solution folder itself serves as the support directory, so
            // Config.drv is read from it.
            mSupportDir = solutionPath;

            if (MakeDriverInfo() != 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 初期化(ドライバ情報を作成)
        /// </summary>
        /// <returns>失敗：-1，成功：0</returns>
        protected virtual int MakeDriverInfo()
        {
            // An override that skips this call leaves mConfigDrv null, so every lookup in this
            // class returns null.
            if (ReadConfigDrv() != 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// ソリューションフォルダのConfig.drvを読み込みます。
        /// </summary>
        /// <returns>失敗：-1，成功：0</returns>
        private int ReadConfigDrv()
        {
            // Assigned before reading, so a missing Config.drv still leaves an empty, non-null
            // list alongside the -1 result.
            mConfigDrv = new ConfigDrv();
            if (mConfigDrv.ReadFile(mSupportDir) != 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Config.drv情報から指定したセクションとキーワードの値を取得する
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="keyword">キーワード</param>
        /// <returns>成功：セクションとキーワードの値，失敗：null</returns>
        public string GetConfigDrvValue(string section, string keyword)
        {
            if (mConfigDrv == null)
            {
                return null;
            }

            // When a section repeats a keyword, the first entry in file order wins. No match gives
            // null. Invalid lines have a null Section and Keyword, so they never match non-null
            // arguments.
            return
                mConfigDrv
                .AsEnumerable()
                .FirstOrDefault((row) => row.Keyword == keyword && row.Section == section)
                ?.Value;
        }

        /// <summary>
        /// Config.drv情報から指定したセクションの行リストを取得する
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <returns></returns>
        public List<ConfigDrvEntry> GetConfigDrvSectionEntries(string section)
        {
            if (mConfigDrv == null)
            {
                return null;
            }
            // Returns a new list on each call, empty when the section has no lines.
            // DriverInformation.Initialize treats only null as failure.
            return mConfigDrv.AsEnumerable().Where(entry => entry.Section == section).ToList();
        }

        /// <summary>
        /// Sections
        /// </summary>
        public List<string> Sections
        {
            get
            {
                if (mConfigDrv == null)
                {
                    return null;
                }
                var retList = new List<string>();
                foreach (var drvEntry in mConfigDrv)
                {
                    // Keeps the file order of first appearance and removes duplicates. Invalid
                    // lines add a null section here, which GetSection skips.
                    if (!retList.Contains(drvEntry.Section))
                    {
                        retList.Add(drvEntry.Section);
                    }
                }
                return retList;
            }
        }

        /// <summary>
        /// セクションを取得します。
        /// </summary>
        /// <param name="driverType">ドライバの種類</param>
        /// <returns>セクションリスト</returns>
        public List<string> GetSection(string driverType)
        {
            List<string> sectionList = this.Sections;
            if (sectionList == null)
            {
                return null;
            }

            // A null or empty driverType returns every section, including the null section of
            // invalid lines.
            if (string.IsNullOrEmpty(driverType))
            {
                return sectionList;
            }

            List<string> retList = new List<string>();

            foreach (string section in sectionList)
            {
                // With driverType "ADXPRTSComm", "ADXPRTSComm2" is kept, while "ADXPRTSComm"
                // (nothing after the prefix) and "ADXPRTSCommA" are dropped. int.TryParse also
                // accepts forms such as "+2" or " 2".
                if (section != null && section.StartsWith(driverType))
                {
                    //ドライバ名の後にちゃんと数字があるかどうかをチェック

                    string numberStr = section.Substring(driverType.Length);
                    int numberValue = 0;
                    if (int.TryParse(numberStr, out numberValue))
                    {
                        retList.Add(section);
                    }

                }
            }
            return retList;
        }
    }

    /// <summary>
    /// Config.Drv
    /// </summary>
    internal class ConfigDrv : List<ConfigDrvEntry>
    {
        /// <summary>
        /// Full path of the last file read, or "" when none was found.
        /// </summary>
        private string _configDrvPath = "";
        /// <summary>
        /// ファイル情報
        /// </summary>
        public string ConfigDrvPath
        {
            get { return _configDrvPath; }
        }

        private DateTime _lastWriteTime = DateTime.MinValue;
        /// <summary>
        /// LastWriteTime
        /// </summary>
        public DateTime LastWriteTime
        {
            get { return _lastWriteTime; }
        }

        /// <summary>
        /// ドライバーファイルを読みます.
        /// </summary>
        /// <param name="solutionPath">ユーザソリューションのパス</param>
        /// <returns>失敗：-1，成功：0</returns>
        internal int ReadFile(string solutionPath)
        {
            // A missing file returns -1 and clears the path but leaves any earlier entries in the
            // list. A file that exists is read in full, and its write time is taken after the
            // read.
            String configDrvPath = Path.Combine(solutionPath, "Config.drv");

            if (!File.Exists(configDrvPath))
            {
                _configDrvPath = "";
                return -1;
            }
            // 指定したDrvファイルの読み込みを行う
            this.ReadFile(configDrvPath, null);

            _lastWriteTime = File.GetLastWriteTime(configDrvPath);
            return 0;
        }

        /// <summary>
        /// ドライバーファイルを読みます.
        /// </summary>
        /// <param name="configDrvPath">ドライバーファイルのパス</param>
        /// <param name="sectionFilter">Sectionフィルター、一致しないSectionは読まない、空ならすべて読む</param>
        internal void ReadFile(string configDrvPath, string sectionFilter = null)
        {
            try
            {
                // The list is cleared first, so a read error rethrown below can leave only the
                // lines read before it.
                this.Clear();
                bool allSection = String.IsNullOrWhiteSpace(sectionFilter);

                // This overload reads nothing and reports nothing when the file is missing. Only
                // the one-argument overload returns -1 for that case.
                if (File.Exists(configDrvPath))
                {
                    _configDrvPath = configDrvPath;

                    // Code page 932 is Shift_JIS. Every line becomes an entry, blank and malformed
                    // ones included, and ToLineStr gives each one back as text.
                    using (StreamReader streamReader = new StreamReader(configDrvPath, System.Text.Encoding.GetEncoding(932)))
                    {
                        string line;
                        while ((line = streamReader.ReadLine()) != null)
                        {
                            var entry = ConfigDrvEntry.CreateInstance(line);
                            // Invalid entries have a null Section, so any non-blank filter drops
                            // them.
                            if (allSection || entry.Section == sectionFilter)
                                this.Add(entry);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                throw;
            }
        }
    }
    /// <summary>
    /// ConfigDrv中の一行
    /// </summary>
    internal class ConfigDrvEntry
    {
        // Section,Keyword,Value,Merge
        private string _section;
        private string _keyword;
        private string _value;
        private string _merge;
        private string _extra;

        // スキャンで汚染したドライバーファイルを読み込むと，\0 などAsciiコードで引っかかりがおこる．
        // それを防ぐためフラグを追加.
        // この値がFalseならValue文字列に，読み込んだ文字列をそのまま入れておきます.
        private bool _isValid = true;

        /// <summary>
        /// Merge defaults to "0" and extra to "", which makes ToLineStr produce exactly four
        /// fields.
        /// </summary>
        public ConfigDrvEntry(string section, string keyword, string value, string merge = "0", string extra = "")
        {
            _isValid = true;
            _section = section;
            _keyword = keyword;
            _value = value;
            _merge = merge;
            _extra = extra;
        }

        /// <summary>
        /// Section, keyword, value and merge stay null for an invalid line. Only the raw text is
        /// kept, in Extra.
        /// </summary>
        public ConfigDrvEntry(string invalidLine)
        {
            _isValid = false;
            _extra = invalidLine;
        }

        /// <summary>
        /// 1行をConfigDrvEntryクラスに収めて返す.
        /// 中身がない行でも ConfigDrvEntry を返す.
        /// </summary>
        /// <param name="line">Config.drvの行表記 "a,b,c,d"</param>
        /// <returns></returns>
        public static ConfigDrvEntry CreateInstance(string line)
        {
            try
            {
                // Appending a comma lets the fourth field end at the end of the line. "A,B,C,0"
                // becomes "A,B,C,0," and matches completely, while "A,B,C,0,x" matches "A,B,C,0,"
                // and leaves the rest. A line with fewer than four fields, such as "A,B", cannot
                // match and becomes an invalid entry.
                var drvRegex = RegexConfigDrvEntry.Match(line + ",");
                if (drvRegex.Success)
                {
                    // The match length minus one points at the comma after the fourth field of the
                    // original line. For "A,B,C,0,x" the match is 8 characters, so Extra is ",x",
                    // comma included. For "A,B,C,0" Extra is "".
                    string _extra = line.Substring(drvRegex.Groups[0].Value.Length - 1);
                    // Group 1 repeats four times, so its Captures hold the four field texts in
                    // order.
                    var setts = drvRegex.Groups[1];
                    return new ConfigDrvEntry(
                        setts.Captures[0].Value,
                        setts.Captures[1].Value,
                        setts.Captures[2].Value,
                        setts.Captures[3].Value,
                        _extra);
                }
                else
                {
                    return new ConfigDrvEntry(line);
                }
            }
            catch (Exception)
            {
                // Any exception gives the raw-line form instead of failing the whole read.
                return new ConfigDrvEntry(line);
            }
        }
        /// <summary>
        /// Each of the four comma-terminated fields is either a double-quoted run, which may
        /// contain commas, followed by optional spaces or tabs, or the shortest run without commas.
        /// Quotes and trailing blanks stay in the captured value. Singleline lets a quoted field
        /// include newline characters.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex RegexConfigDrvEntry =
            new System.Text.RegularExpressions.Regex("^(?:((?:\".*?[^\"]\")[ \t]*|(?:[^,]*?)),){4}",
            System.Text.RegularExpressions.RegexOptions.Singleline);


        public string ToLineStr()
        {
            // Because Extra starts with the comma after Merge, a valid line such as "A,B,C,0,x"
            // comes back unchanged. Invalid lines come back exactly as they were read.
            if (_isValid)
                return _section + "," + _keyword + "," + _value + "," + _merge + _extra;
            else
                return _extra;
        }

        public string Section { get { return _section; } }
        public string Keyword { get { return _keyword; } }
        public string Value { get { return _value; } }
        public string Merge { get { return _merge; } }
        public string Extra { get { return _extra; } }
        public bool IsValid { get { return _isValid; } }
    }
}

/*
 * Reads the ADT section of Config.ini in a given folder, keeping SupportDir and DataDir and
 * treating that folder as SystemDir. Initialize must succeed first, because Update re-reads from
 * the stored SystemDir. ExecuteDir and CurrentSolutionName are derived from the stored paths on
 * each read.
 */
using System;
using System.IO;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
    /// <summary>
    /// ADTフォルダー内のConfig.iniを読み込み、情報保存する
    /// </summary>
    internal class ConfigIni
    {
        // Config.iniのADTセクション名
        private const string SectionName_ADT = "ADT";

        /// <summary>
        /// SystemDir
        /// </summary>
        private string mSystemDir = "";

        /// <summary>
        /// SupportDir
        /// </summary>
        private string mSupportDir = "";

        /// <summary>
        /// DataDir
        /// </summary>
        private string mDataDir = "";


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
                // Before Initialize, mSystemDir is "", so this gives just "Execute".
                return Path.Combine(mSystemDir, "Execute");
            }
        }

        /// <summary>
        /// 現在ロード中のソリューションフォルダー名
        /// </summary>
        public string CurrentSolutionName
        {
            get
            {
                // This depends on ReadFile trimming trailing backslashes. Path.GetFileName of
                // "D:\Solutions\Line1" is "Line1", but with a trailing backslash it would be "".
                if (!string.IsNullOrWhiteSpace(SupportDir))
                {
                    return Path.GetFileName(SupportDir);
                }
                return null;
            }
        }

        /// <summary>
        /// 指定されたフォルダのConfig.iniファイルを読み込む
        /// </summary>
        /// <param name="path">Config.iniファイルのあるフォルダ</param>
        /// <returns>失敗：-1，成功：0</returns>
        public int Initialize(string path)
        {
            string configIniFilePath = Path.Combine(path, @"Config.ini");

            if (!File.Exists(configIniFilePath))
            {
                // A missing Config.ini leaves mSystemDir and every other field unchanged.
                return -1;
            }
            // パスを確認し、OKの場合はmSystemDirに保存
            mSystemDir = path;

            // Config.iniファイルを読み込む
            this.ReadFile(configIniFilePath);
            return 0;

        }

        /// <summary>
        /// Config.iniファイルを再度読み込む
        /// </summary>
        /// <returns>失敗：-1，成功：0</returns>
        internal int Update()
        {
            // Before a successful Initialize, mSystemDir is "" and this looks for a relative
            // "Config.ini".
            string configIniFilePath = Path.Combine(mSystemDir, @"Config.ini");

            if (!File.Exists(configIniFilePath))
            {
                return -1;
            }

            // Config.iniファイルを読み込む
            this.ReadFile(configIniFilePath);
            return 0;
        }

        /// <summary>
        /// INIのファイルを読み込む
        /// </summary>
        /// <param name="configIniFilePath">Config.iniファイルのパス</param>
        internal void ReadFile(string configIniFilePath)
        {
            string tempStr = IniFileHelper.ReadValue(configIniFilePath, SectionName_ADT, "SupportDir", "");
            // Values of one character or fewer are ignored and the previous value is kept, so an
            // empty entry never clears a path set earlier. For example "D:\Support\" is stored as
            // "D:\Support".
            if (tempStr != null && tempStr.Length > 1)
            {
                mSupportDir = tempStr.TrimEnd('\\');
            }

            tempStr = IniFileHelper.ReadValue(configIniFilePath, SectionName_ADT, "Datadir", "");
            if (tempStr != null && tempStr.Length > 1)
            {
                mDataDir = tempStr.TrimEnd('\\');
            }
        }
    }
}

/*
 * Lists the ADXPRTSComm driver sections of the loaded Config.drv and builds paths under the
 * support directory. DriverInformations turns every section named "ADXPRTSComm" plus a number into
 * an initialized ADXPRTSCommInfo keyed by section name, and GetDriverInfo filters those by enabled
 * state. The path helpers build on each other, from ADXPRTSDir through GetModelDir and
 * GetADXTargetDir to GetModelDefFile. Each returns "" once SupportDir is empty.
 */
using System.Collections.Generic;
using System.IO;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
    /// <summary>
    /// ADXPRTSComm.Q22のソリューションの情報を管理を行います。
    /// </summary>
    internal class ADXPRTSCommSolutionInfo : BaseSolutionInformation
    {
        /// <summary>
        /// Prefix of driver section names. GetSection requires digits after it, and
        /// ADXPRTSCommInfo.GetDriverIndex strips its length from the driver name to get the index.
        /// </summary>
        public const string kDriverType_ADXPRTSComm = "ADXPRTSComm";

        private const string kFileExtension_Mdf = ".mdf";

        /// <summary>
        /// DriverInfos
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, ADXPRTSCommInfo> DriverInformations
        {
            get
            {
                // Null only when no ConfigDrv exists. A loaded file without matching sections
                // gives an empty dictionary.
                List<string> sections = this.GetSection(kDriverType_ADXPRTSComm);
                if (sections == null)
                {
                    return null;
                }

                var driverInfos = new Dictionary<string, ADXPRTSCommInfo>();
                foreach (string section in sections)
                {
                    var driverInfo = new ADXPRTSCommInfo();
                    // New objects are built on every read of this property. Initialize's -1 result
                    // is not checked, so a section that failed to load is still added with default
                    // values. Add never meets a duplicate key, because Sections removes
                    // duplicates.
                    driverInfo.Initialize(section, this);
                    driverInfos.Add(section, driverInfo);
                }
                return driverInfos;
            }
        }

        /// <summary>
        /// 指定したドライバ情報リストを取得します。
        /// </summary>
        /// <param name="enabled">ドライバが使用可能かどうかの情報</param>
        /// <returns>指定したドライバ情報リスト</returns>
        public Dictionary<string, ADXPRTSCommInfo> GetDriverInfo(DriverInformation.EnabledType enabled)
        {
            // Each access of DriverInformations rebuilds every ADXPRTSCommInfo, including the
            // access inside the loop below.
            if (this.DriverInformations == null)
            {
                return null;
            }

            var retInfos = new Dictionary<string, ADXPRTSCommInfo>();

            foreach (string section in this.DriverInformations.Keys)
            {
                ADXPRTSCommInfo driverInfo = this.DriverInformations[section];

                // Enabled maps missing or unrecognised ENABLED text to Disabled, so asking for
                // Disabled also returns those drivers.
                if (driverInfo.Enabled == enabled)
                {
                    retInfos.Add(section, driverInfo);
                }
            }
            return retInfos;
        }

        /// <summary>
        /// AD-XPRTSのフォルダーパス
        /// </summary>
        public string ADXPRTSDir
        {
            get
            {
                if (string.IsNullOrEmpty(this.SupportDir))
                {
                    return string.Empty;
                }
                // Same folder name as ADXPRTSCommInfo.kADXPRTS_FOLDERNAME.
                return Path.Combine(SupportDir, "AD-XPRTS");
            }
        }

        /// <summary>
        /// ADXPRTSDirのModelDefフォルダーパス
        /// </summary>
        public string ModelDefDir
        {
            get
            {
                string adxprtsDir = ADXPRTSDir;
                if (string.IsNullOrEmpty(adxprtsDir))
                {
                    return string.Empty;
                }
                return Path.Combine(adxprtsDir, "ModelDef");
            }
        }

        /// <summary>
        /// Q22単体用ModelDefファイルパス
        /// </summary>
        public string ModelDefFile
        {
            get
            {
                string modelDefDir = ModelDefDir;
                if (string.IsNullOrEmpty(modelDefDir))
                {
                    return string.Empty;
                }
                return Path.Combine(modelDefDir, "ModelDef.mdr");
            }
        }

        /// <summary>
        /// moduleIDフォルダーパス
        /// </summary>
        public string GetModelDir(string moduleID)
        {
            string adxprtsDir = this.ADXPRTSDir;
            if (string.IsNullOrEmpty(adxprtsDir))
            {
                return string.Empty;
            }
            // For example, moduleID "3" gives "<SupportDir>\AD-XPRTS\3Model", the folder that
            // ADXPRTSCommInfo.Initialize checks.
            return Path.Combine(adxprtsDir, string.Format("{0}Model", moduleID));
        }

        /// <summary>
        /// ADXTargetのフォルダーパス
        /// </summary>
        public string GetADXTargetDir(string moduleID)
        {
            string modelDir = GetModelDir(moduleID);
            if (string.IsNullOrEmpty(modelDir))
            {
                return string.Empty;
            }
            return Path.Combine(modelDir, "ADXTarget");
        }

        /// <summary>
        /// 指定したモジュール情報に該当するモデル情報を取得します。
        /// </summary>
        /// <param name="moduleID">モジュールID</param>
        /// <returns>空：取得失敗，モデル情報パス：取得成功</returns>
        public string GetModelDefFile(string moduleID)
        {
            string adxtTargetDir = GetADXTargetDir(moduleID);
            if (string.IsNullOrEmpty(adxtTargetDir))
            {
                return string.Empty;
            }
            // ChangeExtension replaces ".mdr" with ".mdf", so the result ends in
            // "ADXTarget\ModelDef.mdf", not the .mdr name that ModelDefFile returns.
            return Path.ChangeExtension(Path.Combine(adxtTargetDir, "ModelDef.mdr"), kFileExtension_Mdf);
        }
    }
}

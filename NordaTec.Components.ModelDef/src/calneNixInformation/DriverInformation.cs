/*
 * Base for one driver's settings. Initialize takes the Config.drv entries of one section from a
 * BaseSolutionInformation and reads DRIVER NAME, MODULE_ID, ENABLED and STATUS from them. Derived
 * classes read further keywords through two layers of protected helpers. The GetDrvValueAs*
 * helpers return null for a missing, blank or unconvertible value, and the GetDriverInformationAs*
 * helpers turn that null into "", 0 or false. Enabled maps the ENABLED text to EnabledType on
 * every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NordaTec.Components.ModelDef.calneNixInformation
{
    /// <summary>
    /// 作業ドライバ情報を返します。
    /// </summary>
    internal abstract  class DriverInformation
    {
        #region 変数宣言

        /// <summary>
        /// ドライバ情報リスト
        /// </summary>
        protected List<ConfigDrvEntry> mDriverEntries;

        /// <summary>
        /// ドライバ名称
        /// </summary>
        protected string mDriverName;

        /// <summary>
        /// ModuleID
        /// </summary>
        protected string mModuleID;

        /// <summary>
        /// Enabled
        /// </summary>
        protected string mEnabled;

        /// <summary>
        /// StatusChName
        /// </summary>
        protected string mStatusChName;

        #endregion

        #region 列挙型
        /// <summary>
        /// ドライバの有効状態
        /// </summary>
        internal enum EnabledType
        {
            /// <summary>
            /// 停止
            /// </summary>
            Disabled,

            /// <summary>
            /// 実行
            /// </summary>
            Enabled,

            /// <summary>
            /// オート起動
            /// </summary>
            AutoLaunch
        }

        #endregion

        #region 定数
        /// <summary>
        /// DISABLED
        /// </summary>
        public const string kEnabledType_DISABLED = "DISABLED";

        /// <summary>
        /// ENABLED
        /// </summary>
        public const string kEnabledType_ENABLED = "ENABLED";

        /// <summary>
        /// AUTO LAUNCH
        /// </summary>
        public const string kEnabledType_AUTOLAUNCH = "AUTO LAUNCH";
        #endregion

        #region プロパティ
        /// <summary>
        /// DriverName
        /// </summary>
        public string DriverName
        {
            get
            {
                return mDriverName;
            }
        }

        /// <summary>
        /// DriverModuleID
        /// </summary>
        public string ModuleID
        {
            get
            {
                return mModuleID;
            }
        }

        /// <summary>
        /// EnabledString
        /// </summary>
        public string EnabledString
        {
            get
            {
                return mEnabled;
            }
        }

        /// <summary>
        /// Enabled
        /// </summary>
        public EnabledType Enabled
        {
            get
            {
                return GetEnabled(mEnabled);
            }
        }

        /// <summary>
        /// StatusChName
        /// </summary>
        public string StatusChannelName
        {
            get
            {
                return mStatusChName;
            }
        }

        /// <summary>
        /// ドライバ情報の数
        /// </summary>
        public int? Count
        {
            get
            {
                // Null before Initialize or when no ConfigDrv was available, and 0 for a section
                // without lines.
                return mDriverEntries?.Count;
            }
        }
        #endregion

        #region プロパティ関数
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="section">section名</param>
        /// <param name="solutionInfo">ソリューション情報</param>
        /// <returns>失敗：-1，成功：0</returns>
        internal virtual int Initialize(string section, BaseSolutionInformation solutionInfo)
        {
            // The list is null only when the solution has no ConfigDrv. An unknown section gives
            // an empty list and still succeeds, with the driver name falling back to the section
            // name.
            mDriverEntries = solutionInfo.GetConfigDrvSectionEntries(section);

            if (mDriverEntries != null)
            {
                this.mDriverName = GetDrvValueString(ADXPRTSCommInfo.kDRIVER_NAME);

                if (string.IsNullOrWhiteSpace(this.mDriverName))
                {
                    // A blank or missing DRIVER NAME takes the section name, such as
                    // "ADXPRTSComm1", from which ADXPRTSCommInfo.GetDriverIndex derives the index.
                    this.mDriverName = section;
                }

                this.mModuleID = GetDrvValueString(ADXPRTSCommInfo.kMODULE_ID);

                // The keyword looked up is "ENABLED", the same text as ADXPRTSCommInfo.kENABLED.
                this.mEnabled = GetDrvValueString(DriverInformation.kEnabledType_ENABLED);

                this.mStatusChName = GetDrvValueString(ADXPRTSCommInfo.kSTATUS);

                return 0;
            }
            return -1;
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値を文字列で取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合はNullを返す</returns>
        protected string GetDrvValueString(string key)
        {
            if (mDriverEntries == null)
            {
                return null;
            }

            // The first entry with an ordinal, case-sensitive keyword match wins. No match gives
            // null.
            return
                mDriverEntries
                .AsEnumerable()
                .FirstOrDefault((row) => row.Keyword == key)
                ?.Value;
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をInt32で取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合はNullを返す</returns>
        protected int? GetDrvValueAsInt32(string key)
        {
            try
            {
                string tempValue = GetDrvValueString(key);

                if (string.IsNullOrWhiteSpace(tempValue))
                {
                    return null;
                }

                // Convert.ToInt32 throws for decimals such as "1.5" and for values outside the
                // Int32 range, and the catch below turns both into null.
                return Convert.ToInt32(tempValue);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をDoubleで取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合はNullを返す</returns>
        protected double? GetDrvValueAsDouble(string key)
        {
            try
            {
                string tempValue = GetDrvValueString(key);

                if (string.IsNullOrWhiteSpace(tempValue))
                {
                    return null;
                }
                // The invariant culture is tried first, then the current culture, in which the suite
                // also writes values.
                return double.TryParse(tempValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
                    ? value : Convert.ToDouble(tempValue);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をbooleanで取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合はNullを返す</returns>
        protected bool? GetDrvValueAsBoolean(string key)
        {
            try
            {
                string tempValue = GetDrvValueString(key);

                if (string.IsNullOrWhiteSpace(tempValue))
                {
                    return null;
                }
                // Convert.ToBoolean accepts only "True" or "False", in any case and with
                // surrounding whitespace. Values such as "1" or "yes" throw and become null.
                return Convert.ToBoolean(tempValue);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をStringで取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合はStringの「空」を返す</returns>
        protected string GetDriverInformationAsString(string key)
        {
            string value = GetDrvValueString(key);
            if (string.IsNullOrWhiteSpace(value))
            {
                // Missing and whitespace-only values both become "", so callers never receive
                // null.
                return "";
            }
            return value;
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をIntで取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合は0を返す</returns>
        protected int GetDriverInformationAsInt32(string key)
        {
            int? value = GetDrvValueAsInt32(key);
            if (value != null)
            {
                return (int)value;
            }
            return 0;
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をDoubleで取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合は0を返す</returns>
        protected double GetDriverInformationAsDouble(string key)
        {
            double? temp = GetDrvValueAsDouble(key);
            if (temp != null)
            {
                return (double)temp;
            }
            return 0;
        }

        /// <summary>
        /// ドライブ情報から指定したキーの値をbooleanで取得
        /// </summary>
        /// <param name="key">キー名</param>
        /// <returns>取得した値、取得できなかった場合はfalseを返す</returns>
        protected bool GetDriverInformationAsBoolean(string key)
        {
            bool? temp = GetDrvValueAsBoolean(key);
            // Both null and false give false.
            return temp != null && (bool)temp;
        }

        /// <summary>
        /// Enabledを取得します。
        /// </summary>
        /// <param name="enabled">enabled文字列</param>
        /// <returns>EnabledType</returns>
        protected static EnabledType GetEnabled(string enabled)
        {
            // The match is exact and case-sensitive. A null or missing value, or lowercase text
            // such as "enabled", counts as Disabled.
            switch (enabled)
            {
                case kEnabledType_DISABLED:
                    return EnabledType.Disabled;

                case kEnabledType_ENABLED:
                    return EnabledType.Enabled;

                case kEnabledType_AUTOLAUNCH:
                    return EnabledType.AutoLaunch;

                default:
                    return EnabledType.Disabled;
            }
        }
        #endregion
    }
}

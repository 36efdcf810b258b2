/*
 * Builds default alias names for remote signals, parameters and system items, and reads aliases
 * back from the RDB. The constructor reads the signal and parameter naming macros from the driver
 * configuration and tries a second key when the parameter macro comes back empty.
 * CreateDefaultName takes the name from the signal or parameter data row or from a macro, replaces
 * commas and trims the name to 63 Shift-JIS bytes. Unlike customer names, it adds no module
 * prefix, does no character filtering and adds no counter suffix. File handling and engine
 * notification come from BaseManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Model
{
    class AliasManager : BaseManager
    {
        /// <summary>
        /// Internal rather than private, so code outside this class can refer to the alias field
        /// name.
        /// </summary>
        internal const string k_field_Name = "Alias";
        private const string k_entry_ActivateFiles = "ActiveAliasFiles";
        private const string k_message_LoadFileMessage = "LOADALIASFILE";

        protected override string FieldName { get { return k_field_Name; } }
        protected override string Entry_ActivateFiles { get { return k_entry_ActivateFiles; } }
        protected override string Message_LoadFileMessage { get { return k_message_LoadFileMessage; } }

        /// <summary>
        /// コンストラクタ内でドライバから値を取得する
        /// </summary>
        internal AliasManager(string filePath, string driverName, string configDrvPath)
            : base(filePath)
        {
            StringBuilder outText = new StringBuilder(512);

            ImportedAPI.DrvReadEx(driverName, "ALIASDEFAMACRO_SIG", m_defaultNameMacroSignal, outText, outText.Capacity, configDrvPath);
            m_defaultNameMacroSignal = outText.ToString();
            ImportedAPI.DrvReadEx(driverName, "ALIASDEFAMACRO_PARAM", m_defaultNameMacroParam, outText, outText.Capacity, configDrvPath);
            m_defaultNameMacroParam = outText.ToString();
            // 以下の項目は、前のバージョンを読み込み対応
            if (string.IsNullOrEmpty(m_defaultNameMacroParam))
            {
                // This second key is read only when the main parameter key produced an empty
                // value.
                ImportedAPI.DrvReadEx(driverName, "ALIASDEFAMACRO_PARA", m_defaultNameMacroParam, outText, outText.Capacity, configDrvPath);
                m_defaultNameMacroParam = outText.ToString();
            }
        }

        internal override string CreateDefaultName(SettingInfo settingInfo, Core modelCore, List<string> duplicateCheckList = null)
        {
            // None and unknown types leave this empty string as the result.
            string name = string.Empty;
            switch (settingInfo.Type)
            {
                case Map.eRemoteType.Signal:
                    if (string.IsNullOrEmpty(m_defaultNameMacroSignal))
                    {
                        var row = modelCore.ModelBasicInfo.GetSignalParamDataRow(settingInfo);
                        name = row["Identifier"].ToString();
                        // Every "/o0" occurrence is removed from the identifier before any further
                        // use.
                        name = name.Replace("/o0", string.Empty);
                        string sigLabel = row["SigLabel"].ToString();
                        // The signal label is used only for signals that are not simulation data
                        // objects. In that case the array index is stripped from the identifier
                        // and "/" plus the label is appended.
                        if (!string.IsNullOrEmpty(sigLabel) && !Convert.ToBoolean(row["IsSimDataObj"]))
                        {
                            name = ModelBasicInfo.GetNameExcludeArrayIndex(name);
                            name = name + "/" + sigLabel;
                        }
                    }
                    else
                    {
                        name = CustomizedName.GetCustomizedName(modelCore, m_defaultNameMacroSignal, settingInfo);
                    }
                    break;
                case Map.eRemoteType.Parameter:
                    if (string.IsNullOrEmpty(m_defaultNameMacroParam))
                    {
                        name = modelCore.ModelBasicInfo.GetSignalParamDataRow(settingInfo)["Identifier"].ToString();
                    }
                    else
                    {
                        name = CustomizedName.GetCustomizedName(modelCore, m_defaultNameMacroParam, settingInfo);
                    }
                    break;
                case Map.eRemoteType.SystemGet:
                case Map.eRemoteType.SystemSet:
                    // System items use only the last element of the block array built from
                    // settingInfo.Name.
                    name = ModelBasicInfo.GetBlockArray(settingInfo.Name).Last();
                    break;
                case Map.eRemoteType.None:
                default:
                    break;
            }

            // Only commas are replaced with "@". All other characters, multibyte ones included,
            // are kept, so the trim below has to count bytes instead of characters.
            name = Regex.Replace(name, @",", k_replaceChar);

            // 文字数が63文字数を超えていたら、先端をカット
            int nameByteCount = FileUtility.k_encording_ShiftJIS.GetByteCount(name);
            const int maxNameLength = 63;
            // Same front cut as customer names: characters are removed from the start until the
            // Shift-JIS byte count fits.
            while (nameByteCount > maxNameLength)
            {
                // Each pass removes one character and recounts, because a removed character can be
                // one or two bytes in Shift-JIS.
                name = name.Substring(1);
                nameByteCount = FileUtility.k_encording_ShiftJIS.GetByteCount(name);
            }
            return name;

        }

        /// <summary>
        /// Uses the same splitting and joining as the customer-name lookup, except that a value
        /// equal to its own channel name is skipped. Example: for "chA chB", where chA reads back
        /// "chA" and chB reads "Pump", the result is "Pump".
        /// </summary>
        internal static string GetAliasFromRDB(string channelName)
        {
            string aliase = "";
            string[] temp = channelName.Split(' ');

            // The buffer is shared by every channel in the loop.
            StringBuilder value = new StringBuilder(64);
            foreach (var ch in temp)
            {
                if (ImportedAPI.RDB.RDBGetHandleRead(ch, k_field_Name, value) >= 0 && value.ToString() != ch)
                {
                    aliase += aliase != string.Empty ? " " + value.ToString() : value.ToString();
                }
            }
            return aliase;
        }
    }
}

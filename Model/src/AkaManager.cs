/*
 * Builds default customer names for remote signals, parameters and system items, and looks
 * customer names up in the RDB. The constructor reads two naming macros from the driver
 * configuration. CreateDefaultName gets a base name from GetDefaultCustomerName, which prefixes
 * the module ID, filters characters and trims to 63 bytes. It then appends "@" and a counter until
 * the name clashes with neither the loaded file items nor the names already given out in the same
 * batch. File loading, saving and engine notification come from BaseManager, which is configured
 * through the three overridden keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Model
{
    class AkaManager : BaseManager
    {
        /// <summary>
        /// RDB field that holds customer names; the static lookups at the end of the class use it
        /// directly as well.
        /// </summary>
        private const string k_field_Name = "Customer Name";
        private const string k_entry_ActivateFiles = "ActiveCustomerFiles";
        private const string k_message_LoadFileMessage = "LOADAKAFILE";

        protected override string FieldName { get { return k_field_Name; } }
        protected override string Entry_ActivateFiles { get { return k_entry_ActivateFiles; } }
        protected override string Message_LoadFileMessage { get { return k_message_LoadFileMessage; } }

        /// <summary>
        /// コンストラクタ内でドライバから値を取得する
        /// </summary>
        internal AkaManager(string filePath, string driverName, string configDrvPath)
            : base(filePath)
        {
            // One 512-character buffer takes both driver reads, and its capacity is passed as the
            // buffer size. Each read passes the field's current value as the default, which is
            // still the empty string set in BaseManager.
            StringBuilder outText = new StringBuilder(512);

            ImportedAPI.DrvReadEx(driverName, "AKADEFAMACRO_SIG", m_defaultNameMacroSignal, outText, outText.Capacity, configDrvPath);
            m_defaultNameMacroSignal = outText.ToString();
            ImportedAPI.DrvReadEx(driverName, "AKADEFAMACRO_PARAM", m_defaultNameMacroParam, outText, outText.Capacity, configDrvPath);
            m_defaultNameMacroParam = outText.ToString();
        }

        /// <summary>
        /// duplicateCheckList must be non-null, because it is searched and the chosen name is added
        /// to it; repeated calls with the same list therefore yield distinct names. Both checks
        /// ignore case. Example: if "MOD1Sig" is already a loaded name, the loop tries "MOD1Sig@0",
        /// then "MOD1Sig@1", and returns the first free one.
        /// </summary>
        internal override string CreateDefaultName(SettingInfo settingInfo, Core modelCore, List<string> duplicateCheckList)
        {
            string name = GetDefaultCustomerName(settingInfo, modelCore);
            string orgName = name;
            int counter = 0;
            while (Find(name, StringComparison.OrdinalIgnoreCase) != null || duplicateCheckList.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                // orgName keeps the base name, so each new suffix replaces the previous one
                // instead of piling up, giving "x@1" rather than "x@0@1".
                name = orgName + k_replaceChar + counter;
                counter++;
            }

            duplicateCheckList.Add(name);
            return name;
        }

        private string GetDefaultCustomerName(SettingInfo settingInfo, Core modelCore)
        {
            // Every branch builds on the module ID as a prefix except the macro branch, which
            // assigns its result instead of appending to it.
            string name = modelCore.ModuleID;
            switch (settingInfo.Type)
            {
                case Map.eRemoteType.Signal:
                case Map.eRemoteType.Parameter:
                    string macro = (settingInfo.Type == Map.eRemoteType.Signal) ? m_defaultNameMacroSignal : m_defaultNameMacroParam;
                    if (string.IsNullOrEmpty(macro))
                    {
                        // Without a macro, the name is the module ID followed by the data row's
                        // Identifier column.
                        name += modelCore.ModelBasicInfo.GetSignalParamDataRow(settingInfo)["Identifier"].ToString();
                        string noIndexName = ModelBasicInfo.GetNameExcludeArrayIndex(name);
                        // When the identifier carries an array index, the index part is dropped
                        // and "." plus the value from GetRemoteStartingIndexByFullPath is appended
                        // instead.
                        if (name != noIndexName)
                        {
                            name = noIndexName + "." + ModelBasicInfo.GetRemoteStartingIndexByFullPath(name);
                        }
                    }
                    else
                    {
                        name = CustomizedName.GetCustomizedName(modelCore, macro, settingInfo);
                    }
                    break;
                case Map.eRemoteType.SystemGet:
                case Map.eRemoteType.SystemSet:
                    // System items append only the last element of the block array built from
                    // settingInfo.Name.
                    name += ModelBasicInfo.GetBlockArray(settingInfo.Name).Last();
                    break;
                // None and unknown types keep the bare module ID.
                case Map.eRemoteType.None:
                default:
                    break;
            }

            // Every other character, spaces and multibyte characters included, becomes "@", so
            // from here on the name is pure ASCII.
            name = Regex.Replace(name, @"[^a-zA-Z0-9_.@]", k_replaceChar); //英数字,_,.,@
            // The symbol check runs first, and its "s" prefix makes the digit check false, so a
            // name gets at most one prefix. Examples: "_x" becomes "s_x" and "1abc" becomes
            // "n1abc".
            name = Regex.IsMatch(name, @"^[_.@]") ? "s" + name : name; //先頭が記号なら、sをつける
            name = Regex.IsMatch(name, @"^[0-9]") ? "n" + name : name; //先頭が数字なら、nをつける

            // 文字数が63文字数を超えていたら、先端をカット
            int nameByteCount = FileUtility.k_encording_ShiftJIS.GetByteCount(name);
            const int maxNameLength = 63;
            
            // The name is ASCII by now, so its Shift-JIS byte count equals its character count.
            // Removing cutCount leading characters therefore leaves exactly 63; a 70-character
            // name loses its first 7 characters.
            if (nameByteCount > maxNameLength)
            {
                var cutCount = nameByteCount - maxNameLength;
                name = name.Substring(cutCount);
            }

            return name;
        }

        /// <summary>
        /// Passes the name as the key under the customer-name field, and reports true only when
        /// RDBGetHandle returns a non-negative status and yields a non-negative handle.
        /// </summary>
        internal static bool RDBCustomerNameExists(string customerName)
        {
            short dtype = -1;
            int handle = -1;
            return ImportedAPI.RDB.RDBGetHandle(customerName, k_field_Name, ref dtype, ref handle) > -1 && handle > -1 ? true : false;
        }
        /// <summary>
        /// Splits a space-separated channel list, reads the customer-name field of each channel and
        /// joins the successful reads with single spaces. Channels whose read fails are dropped.
        /// Example: for "chA chB" where only chB reads, the result is chB's name alone; if no read
        /// succeeds, the result is empty.
        /// </summary>
        internal static string GetCustomerNameFromRDB(string channelName)
        {
            string customerName = "";
            string[] temp = channelName.Split(' ');

            // The 64-character buffer is reused for every channel in the loop.
            StringBuilder value = new StringBuilder(64);
            foreach (var ch in temp)
            {
                if (ImportedAPI.RDB.RDBGetHandleRead(ch, k_field_Name, value) >= 0)
                {
                    customerName += customerName != string.Empty ? " " + value.ToString() : value.ToString();
                }
            }
            return customerName;
        }
    }
}

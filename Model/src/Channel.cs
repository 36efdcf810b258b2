/*
 * Holds one channel's names, path and type, and provides static checks for the customer name,
 * alias, description and full path. Each check returns an empty string when the input passes.
 * Otherwise it returns the message for the first rule the input breaks, so callers only need to
 * test the result for emptiness. Lengths are counted in Shift_JIS bytes, not characters, so a
 * full-width character uses up more of a limit than an ASCII one. A null argument throws from
 * GetByteCount before any rule is tested.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;

namespace Model
{
    public class Channel
    {
        // 区切り文字
        public const string k_comma = ",";

        // 全角対応Channel名禁則文字列(これ以外を対象とする)
        public const string k_name_InvalidChar = @"[^a-zA-Z0-9_.@]";

        // 先頭文字列チェック用(禁則文字列)
        public const string k_name_SpecialChar = @"[_.@]";

        // Fixed Constants
        // Customer Name および Alias の最大文字数
        public const int k_max_CustomerAliasLength = 64;
        /// <summary>
        /// Full paths may use all 255 bytes, while customer names and aliases are checked against
        /// k_max_CustomerAliasLength minus one, which is 63 bytes.
        /// </summary>
        public const int k_max_FullPathLength = 255;

        public const double k_invalidVal = 1.0E+31;

        // フィールド用名称
        public const string k_field_InActive = @"Channel Inactive";
        public const string k_field_ReadOnly = @"Read Only";
        public const string k_field_dEU = "dEU";
        public const string k_field_PdEU = "Pending dEU";
        public const string k_field_ROdEU = "RO dEU";
        public const string k_field_KToE = "Kernel To Exec";
        public const string k_field_EToK = "Exec To Kernel";
        public const string k_field_StringVal = "String Value";
        public const string k_field_LimitStatus = "Limit Status";
        public const string k_field_ChannelType = "Channel Type";
        public const string k_field_DecimalPoint = "Decimal Point";
        public const string k_field_Flags = "Flags";

        [DisplayName("Channel Name")]
        public string Name { get; set; }

        [DisplayName("Customer Name")]
        public string CustomerName { get; set; }

        [DisplayName("Alias Name")]
        public string Alias { get; set; }

        [DisplayName("Full Path")]
        public string FullPath { get; set; }

        [DisplayName("Channel Type")]
        public string ChannelType { get; set; }


        /// <summary>
        /// Only the channel type is transformed: ImportedAPI.RDB.GetChanType turns the numeric code
        /// into its display string. The other arguments are stored as given.
        /// </summary>
        public Channel(string name, int channelType, string customerName, string alias, string fullPath)
        {
            Name = name;
            ChannelType = ImportedAPI.RDB.GetChanType(channelType);
            CustomerName = customerName;
            Alias = alias;
            FullPath = fullPath;
        }

        public enum LimitStatusEnum
        {
            OK,
            LowWarning,
            HighWarning,
            LowLimit,
            HighLimit
        }

        // Max number of characters allowed in a Channel Description
        public static int k_max_DescriptionLength = ImportedAPI.RDB.MAX_DESCRIPTION_LENGTH - 1;

        public static string CheckInvalidCustomerName(string customerName)
        {
            var text = string.Empty;

            // Example: "Ab1" is 3 bytes and passes. A name of 32 full-width characters is 64 bytes
            // and fails the 63-byte limit.
            var cpm = Encoding.GetEncoding("Shift_JIS").GetByteCount(customerName);
            int maxcpm = Channel.k_max_CustomerAliasLength - 1;
            if (cpm > maxcpm)
            {
                text = string.Format("Customer names are restricted to {0} bytes", maxcpm);
            }
            // 先頭文字は、 alpha
            else if (Regex.IsMatch(customerName, "^[^a-zA-Z]"))
            {
                // Any first character that is not an ASCII letter stops here, including a digit,
                // '_', '.', '@' or a full-width letter.
                text = "The first character of a customer name must be an alpha character.";
            }
            // 先頭文字は、禁則 (注:文字列を正しく受け取れないため、Const名は、Speciaｌとしているが実際には禁則文字列)
            else if (Regex.IsMatch(customerName, "^" + Channel.k_name_SpecialChar))
            {
                text = "The first character of a customer name must be an alpha character.";
            }
            // 全角対応 英字occurance + 数字occurance + 禁則 occurance > 0 が 存在してはいけない
            else if (Regex.Match(customerName, Channel.k_name_InvalidChar).Length > 0)
            {
                // Reached when any character falls outside ASCII letters, digits, '_', '.' and
                // '@'. For example, "ab-c" fails here, and so does a name with a full-width letter
                // after an ASCII first letter.
                text = @"calneNix customer name is allowed only alphabetic or numeric character and also can include ""_"", ""."" and ""@"".";
            }

            // Only one message is ever returned, because the branches are exclusive and the
            // earlier rules win.
            return text;
        }

        public static string CheckAlias(string alias)
        {
            var text = string.Empty;
            var cpm = Encoding.GetEncoding("Shift_JIS").GetByteCount(alias);
            int max = Channel.k_max_CustomerAliasLength - 1;

            // byte length check
            if (cpm > max)
            {
                text = string.Format("Alias is restricted to {0} bytes", max);
            }
            // Aliasに','を使用してはいけない restriction 5/17/2005
            else if (alias.Contains(Channel.k_comma))
            {
                // This runs only when the byte length is within the limit, so an alias that is too
                // long reports length rather than the comma.
                text = @"The Alias cannot be allowed to contain ','.";
            }

            return text;
        }

        public static string CheckDescription(string description)
        {
            var text = string.Empty;
            // get count of bytes, because a single Japanese character may
            // count as 1 character, but is actually multiple bytes.
            var cpm = Encoding.GetEncoding("Shift_JIS").GetByteCount(description);
            // get the max label size
            int max = Channel.k_max_DescriptionLength;
            // Example: if k_max_DescriptionLength is 100, a description of 100 bytes passes and
            // one of 101 bytes fails.
            if (cpm > max)
            {
                text = string.Format("Description is restricted to {0} bytes", max);
            }

            return text;
        }

        public static string CheckFullPath(string fullPath)
        {
            var text = string.Empty;
            // get count of bytes, because a single Japanese character may
            // count as 1 character, but is actually multiple bytes.
            var cpm = Encoding.GetEncoding("Shift_JIS").GetByteCount(fullPath);
            // get the max label size
            var max = Channel.k_max_FullPathLength;
            // A path of exactly 255 bytes passes, and one of 256 bytes fails.
            if (cpm > max)
            {
                text = string.Format("FullPath is restricted to {0} bytes", max);
            }

            return text;
        }
    }
}

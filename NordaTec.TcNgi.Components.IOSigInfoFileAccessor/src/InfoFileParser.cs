/*
 * Fills one DataRow from the body of a single record. The caller has already read the record's
 * opening keyword from the StreamReader. Read stores the row and its table in fields that
 * TrySetProperty uses, consumes lines until an end line, adds the row to its table and then clears
 * the fields. Each property line is split at its first tab, unquoted and converted to the target
 * column's type. Unknown names and lines without a usable tab are ignored.
 */
using System;
using System.Data;
using System.IO;

namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    internal class InfoFileParser
    {
        private DataTable dataTable;
        private DataRow dataRow;

        internal void Read(StreamReader reader, DataRow row)
        {
            dataRow = row;
            dataTable = row.Table;

            string line = "";

            while (!reader.EndOfStream)
            {
                line = reader.ReadLine().Trim();

                // 空行はcontinue
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // 終了行への到達で先にDataRowを追加してreaderを抜ける
                if (IsInfoEndLine(line))
                {
                    // The row is added only here, so a record that reaches end of file without a
                    // closing brace never enters the table.
                    dataTable.Rows.Add(dataRow);
                    break;
                }

                ParseProperty(line);
            }

            // メモリ開放
            dataRow = null;
            dataTable = null;
        }

        private bool ParseProperty(string line)
        {
            // Read ignores this result; false only means the line was skipped.
            return GetPropertyNameValue(line, out string name, out string value) && TrySetProperty(name, value);
        }

        private bool GetPropertyNameValue(string line, out string name, out string value)
        {
            name = "";
            value = "";

            // A tab at index 0, or no tab at all, leaves no name, so the line is not treated as a
            // property.
            int first = line.IndexOf('\t');

            if (first > 0)
            {
                name = line.Substring(0, first);

                // value以降の文字列を取得
                value = line.Substring(name.Length);

                // Tab文字を除去
                value = value.Trim('\t');

                // スペースを除去
                value = value.Trim();

                // 値に「"」が含まれている場合は外す
                value = TrimDoubleQuotation(value);

                return true;
            }

            return false;
        }

        private string TrimDoubleQuotation(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // A single character is left untouched, so a lone quote survives. Each end is stripped
            // independently, so "" becomes empty and an unbalanced "abc becomes abc.
            if (text.Length > 1)
            {
                // 値が「"」で挟まれている場合は「"」を削除
                if (text[0] == '"')
                {
                    text = text.Remove(0, 1);
                }

                if (text[text.Length - 1] == '"')
                {
                    text = text.Remove(text.Length - 1, 1);
                }
            }
            return text;
        }

        private bool TrySetProperty(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (dataTable.Columns.Contains(name))
            {
                var type = dataTable.Columns[name].DataType;

                if (type.Equals(typeof(string)))
                {
                    dataRow[name] = value;
                }
                else
                {
                    // Non-string columns are converted using the current culture. Text that does
                    // not fit, including an empty value for a numeric column, throws out of Read
                    // and through IOSigInfoFileReader.
                    dataRow[name] = Convert.ChangeType(value, Type.GetTypeCode(type));
                }
                return true;
            }

            return false;
        }
        private bool IsInfoEndLine(string line)
        {
            // A line ends the record when it has a closing brace, no opening brace and no double
            // quote; the quote test lets quoted string values contain braces. For example, } ends
            // the record but Name with "x}" does not.
            int first = line.IndexOf(KEYWORD.STARTINFO);
            int last = line.IndexOf(KEYWORD.ENDINFO);

            if (first < 0 && last > -1 && !line.Contains("\""))
            {
                return true;
            }

            return false;
        }
    }
}

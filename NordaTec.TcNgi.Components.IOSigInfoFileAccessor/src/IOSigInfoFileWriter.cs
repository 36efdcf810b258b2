/*
 * Serialises the four IOSigInfo tables into the brace-delimited layout that IOSigInfoFileReader
 * reads back, overwriting any existing file. Header lists its columns directly under one block.
 * Signal_Info, Parameter_Info and LogicalIO_Info each wrap every row in its own Signal, Parameter
 * or LogicalIO block. WriteKeyWord and WritePropertyNameValue indent every line through GetIndent.
 * The closing-brace lines end each block for the parser, and blank separator lines are skipped on
 * reading.
 */
using System.Data;
using System.IO;
using System.Text;

namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    /// <summary>
    /// 信号情報ファイルライター class
    /// </summary>
    internal class IOSigInfoFileWriter
    {
        /// <summary>
        /// ファイルを書く
        /// </summary>
        /// <param name="filePath">出力先ファイルの絶対パス</param>
        /// <param name="iosiginfo">保存情報</param>
        /// <returns></returns>
        internal int Write(string filePath, IOSigInfo iosiginfo)
        {
            // Passing false for append truncates an existing file. Disposing the writer at the end
            // of the using block flushes buffered output before 0 is returned.
            using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.GetEncoding("Shift_JIS")))
            {
                DataTable table = null;

                // ヘッダー情報
                table = iosiginfo.Header;
                // Header rows have no per-row keyword, so every row's columns are written under
                // this one block, and their values go out unquoted.
                WriteKeyWord(writer, 0, KEYWORD.HEADER);

                foreach (DataRow row in table.Rows)
                {
                    foreach (DataColumn col in table.Columns)
                    {
                        string name = col.ColumnName;
                        // ToString renders DBNull as an empty string and other values in the
                        // current culture's format; the reader parses them back with
                        // Convert.ChangeType.
                        string value = row[col].ToString();
                        WritePropertyNameValue(writer, 1, name, value);
                    }
                }

                WriteKeyWord(writer, 0, KEYWORD.ENDINFO);
                // An empty keyword produces a blank line between sections, which the reader and
                // parser both skip.
                WriteKeyWord(writer, 0, "");

                // シグナル情報
                table = iosiginfo.SignalInfo;
                WriteKeyWord(writer, 0, KEYWORD.SIGNALINFO);

                foreach (DataRow row in table.Rows)
                {
                    // Each row gets its own opener at indent level 1, so the reader creates
                    // exactly one DataRow per block.
                    WriteKeyWord(writer, 1, KEYWORD.SIGNAL);

                    foreach (DataColumn col in table.Columns)
                    {
                        string name = col.ColumnName;
                        string value = row[col].ToString();

                        // 文字列型情報はダブルクォーテーションで値を囲う
                        if (col.DataType.Equals(typeof(string)))
                        {
                            // Quoting keeps a string value that contains a closing brace from
                            // being taken as an end line, because IsInfoEndLine rejects any line
                            // with a double quote. The parser strips the quotes again. For
                            // example, the value a} is written as "a}".
                            value = "\"" + value + "\"";
                        }
                        WritePropertyNameValue(writer, 2, name, value);
                    }
                    WriteKeyWord(writer, 1, KEYWORD.ENDINFO);
                }

                // This brace closes the Signal_Info section; the reader ignores it because it
                // matches no record keyword.
                WriteKeyWord(writer, 0, KEYWORD.ENDINFO);
                WriteKeyWord(writer, 0, "");

                // パラメータ情報
                table = iosiginfo.ParameterInfo;
                WriteKeyWord(writer, 0, KEYWORD.PARAMETERINFO);

                // Same per-row layout as the signal section, applied to ParameterInfo.
                foreach (DataRow row in table.Rows)
                {
                    WriteKeyWord(writer, 1, KEYWORD.PARAMETER);

                    foreach (DataColumn col in table.Columns)
                    {
                        string name = col.ColumnName;
                        string value = row[col].ToString();

                        // 文字列型情報はダブルクォーテーションで値を囲う
                        if (col.DataType.Equals(typeof(string)))
                        {
                            value = "\"" + value + "\"";
                        }
                        WritePropertyNameValue(writer, 2, name, value);
                    }
                    WriteKeyWord(writer, 1, KEYWORD.ENDINFO);
                }

                WriteKeyWord(writer, 0, KEYWORD.ENDINFO);
                WriteKeyWord(writer, 0, "");

                // 論理入出力情報
                table = iosiginfo.LogicalIOInfo;
                WriteKeyWord(writer, 0, KEYWORD.LOGICALIOINFO);

                // Same per-row layout again, applied to LogicalIOInfo.
                foreach (DataRow row in table.Rows)
                {
                    WriteKeyWord(writer, 1, KEYWORD.LOGICALIO);

                    foreach (DataColumn col in table.Columns)
                    {
                        string name = col.ColumnName;
                        string value = row[col].ToString();

                        // 文字列型情報はダブルクォーテーションで値を囲う
                        if (col.DataType.Equals(typeof(string)))
                        {
                            value = "\"" + value + "\"";
                        }
                        WritePropertyNameValue(writer, 2, name, value);
                    }
                    WriteKeyWord(writer, 1, KEYWORD.ENDINFO);
                }

                WriteKeyWord(writer, 0, KEYWORD.ENDINFO);
                WriteKeyWord(writer, 0, "");
            }

            // This returns 0 once every section is written. Failures surface as exceptions, which
            // IOSigInfoFile.Write and SignalInfoFile.Write turn into -1.
            return 0;
        }

        /// <summary>
        /// Writes one structural line at the given depth: a block opener, a closing brace or a
        /// blank line.
        /// </summary>
        private void WriteKeyWord(StreamWriter writer, int level, string keyword)
        {
            writer.WriteLine(GetIndent(level) + keyword);
        }

        private void WritePropertyNameValue(StreamWriter writer, int level, string name, string value)
        {
            // Two tabs separate name from value. The parser splits at the first tab and trims the
            // rest, so the tab count does not matter on reading. For example, level 2 with Id and
            // 5 gives four spaces, Id, two tabs and then 5.
            writer.WriteLine(GetIndent(level) + name + "\t" + "\t" + value);
        }

        /// <summary>
        /// 指定レベルのインデントを取得
        /// </summary>
        /// <param name="level">インデントレベル</param>
        /// <returns></returns>
        private string GetIndent(int level)
        {
            // Two spaces are added per level, so level 0 gives an empty string and level 2 gives
            // four spaces.
            string indent = "";

            for (int i = 0; i < level; i++)
            {
                indent += "  ";
            }
            return indent;
        }
    }
}

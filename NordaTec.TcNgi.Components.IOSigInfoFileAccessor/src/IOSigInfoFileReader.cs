/*
 * Rebuilds an IOSigInfo by scanning trimmed lines for record-opening keywords. A single
 * InfoFileParser then consumes each record's body from the same StreamReader. Because the parser
 * advances the shared reader up to the record's closing brace, the outer loop resumes right after
 * each record. Section lines such as Signal_Info {, and their closing braces, match no keyword and
 * are skipped.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    /// <summary>
    /// 信号情報ファイルリーダー class
    /// </summary>
    internal class IOSigInfoFileReader
    {
        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <param name="filePath">読み込み対象ファイルの絶対パス</param>
        /// <param name="version">ファイルフォーマットバージョン</param>
        /// <returns></returns>
        internal IOSigInfo Read(string filePath, uint version)
        {
            IOSigInfo iosiginfo = new IOSigInfo();
            // Shift_JIS must match the encoding IOSigInfoFileWriter uses, or non-ASCII names and
            // values will not decode as written.
            using (StreamReader reader = new StreamReader(filePath, Encoding.GetEncoding("Shift_JIS")))
            {
                string line = "";
                InfoFileParser parser = new InfoFileParser();

                while (!reader.EndOfStream)
                {
                    // Trimming removes the writer's two-space indentation, so StartsWith can match
                    // keywords at any nesting depth.
                    line = reader.ReadLine().Trim();

                    // 空白行はcontinue
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }

                    // ヘッダーキーワード
                    if (line.StartsWith(KEYWORD.HEADER))
                    {
                        // NewRow only creates a row bound to the table's schema. The parser adds
                        // it to the table's rows once it reaches the closing brace, so a record
                        // cut off by end of file is dropped.
                        DataRow row = iosiginfo.Header.NewRow();
                        parser.Read(reader, row);
                        continue;
                    }

                    // シグナル情報キーワード
                    if (line.StartsWith(KEYWORD.SIGNAL))
                    {
                        DataRow row = iosiginfo.SignalInfo.NewRow();
                        parser.Read(reader, row);
                        continue;
                    }

                    // パラメータ情報キーワード
                    if (line.StartsWith(KEYWORD.PARAMETER))
                    {
                        DataRow row = iosiginfo.ParameterInfo.NewRow();
                        parser.Read(reader, row);
                        continue;
                    }

                    // 論理入出力キーワード
                    if (line.StartsWith(KEYWORD.LOGICALIO))
                    {
                        DataRow row = iosiginfo.LogicalIOInfo.NewRow();
                        parser.Read(reader, row);
                        continue;
                    }
                }
            }
            return iosiginfo;
        }
    }
}

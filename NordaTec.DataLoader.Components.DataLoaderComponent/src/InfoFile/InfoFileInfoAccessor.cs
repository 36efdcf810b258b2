/*
 * Reads a model checksum from a tab-separated info file. GetInfoFileInfo scans lines in order,
 * taking the text before each line's first tab as a keyword, and returns an InfoFileInfo as soon
 * as a ModelChecksum line is parsed. A missing file, a SubSystem_Info line met first, or the end
 * of the file raises an exception instead.
 */
using System;
using System.IO;
using System.Text;
using NordaTec.DataLoader.Components.DataLoaderComponent.Properties;

namespace NordaTec.DataLoader.Components.DataLoaderComponent.InfoFile
{
    /// <summary>
    /// infoファイル情報取得クラス
    /// </summary>
    class InfoFileInfoAccessor
    {
        private const string InfoFilekeyModelChecksum = "ModelChecksum";

        /// <summary>
        /// C++ファイルにある旧モデルと新モデルを判定用のキーワード。
        /// </summary>
        private const string InfoFilekeySubSystem_Info = "SubSystem_Info";



        /// <summary>
        /// infoファイルから情報を返す
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>infoファイルの情報</returns>
        internal static InfoFileInfo GetInfoFileInfo(string filePath)
        {
            InfoFileInfo result = new InfoFileInfo();

            // A missing path gives the resource message rather than a StreamReader exception.
            if (!File.Exists(filePath))
            {
                throw new Exception(Resources.TextInfoFileNotExist);
            }
            //infoファイルの読込み
            using (StreamReader stmReader = new StreamReader(filePath, Encoding.Default))
            {
                string readLine;
                while ((readLine = stmReader.ReadLine()) != null)
                {
                    //空行の場合は読飛ばす
                    if (!string.IsNullOrWhiteSpace(readLine))
                    {
                        string strValue = readLine.Trim();
                        int idx = strValue.IndexOf('\t');
                        // Trim has already removed tabs at the line's edges, so ModelChecksum
                        // followed only by a tab has no tab left and is skipped.
                        if (idx >= 1)
                        {
                            string strKeyWord = strValue.Substring(0, idx);

                            //モデル・チェックサム値取得
                            if (strKeyWord == InfoFilekeyModelChecksum)
                            {
                                // For ModelChecksum, a tab, then 12U,34U, this yields 12U and 34U;
                                // the number of elements is not fixed.
                                string[] checkSumArray = strValue.Substring(strKeyWord.Length).Trim(new char[] { ' ', '\t' }).Split(new char[] { ',' });
                                uint[] v4Checksum = new uint[checkSumArray.Length];
                                for (int i = 0; i < checkSumArray.Length; i++)
                                {
                                    // TrimEnd drops every trailing U, so 5UU also becomes 5, while
                                    // 5U with a trailing space keeps its U and fails to convert.
                                    if (checkSumArray[i].EndsWith("U"))
                                    {
                                        checkSumArray[i] = checkSumArray[i].TrimEnd(new char[] { 'U' });
                                    }
                                    // Negative, too large, empty or non-numeric elements make
                                    // Convert throw.
                                    v4Checksum[i] = System.Convert.ToUInt32(System.Convert.ToUInt32(checkSumArray[i]));
                                }
                                result.ModelChecksum = v4Checksum;
                                // Later lines are never read.
                                return result;
                            }

                            //モデル・チェックサム値がなければ、とりあえず途中でファイル終わっているので
                            //失敗で終わる。
                            if (readLine.Contains(InfoFilekeySubSystem_Info))
                            {
                                // Only lines that passed the tab check are tested here, and
                                // SubSystem_Info may appear anywhere in the line.
                                throw new System.Exception(Resources.TextFailGetChecksum);
                            }
                        }
                    }
                }

                // Also reached for an empty file.
                throw new System.Exception(Resources.TextFailGetChecksum);
            }
        }//end of GetInfoFileInfo

        /// <summary>
        /// infoファイルの情報格納クラス
        /// </summary>
        public class InfoFileInfo
        {
            /// <summary>
            /// モデルのチェックサム値
            /// </summary>
            public uint[] ModelChecksum { get; set; }

        }
    }
}

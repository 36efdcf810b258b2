/*
 * Wraps InfoFileParser in static read and write calls for model info data sets, checking inputs
 * first so that bad input yields null or -1 instead of reaching the parser. Each call creates its
 * own parser, so no state is shared between calls.
 */
using System;

namespace NordaTec.TcNgi.Components.InfoFileAccessor
{
    public class CANSigInfoFile
    {
        private const string FILE_EXTENSION = ".cansiginfo";
        private const UInt32 FILE_VERSION = 1;

        public CANSigInfoFile()
        {

        }

        public static string EXTENSION
        {
            get
            {
                return FILE_EXTENSION;
            }
        }

        public static UInt32 VERSION
        {
            get
            {
                return FILE_VERSION;
            }
        }

        /// <summary>
        /// ファイルからモデル情報を読込みます。
        /// </summary>
        /// <param name="in_filePath">入力ファイルパス</param>
        /// <returns>モデル情報</returns>
        public static ModelInfoDataSet Read(string in_filePath)
        {
            // A null or empty path gives null, the same result as a missing file.
            if (string.IsNullOrEmpty(in_filePath))
            {
                return null;
            }

            // The parser is only reached for a path that exists when this check runs.
            if (System.IO.File.Exists(in_filePath) == false)
            {
                return null;
            }

            var l_parser = new InfoFileParser();

            return l_parser.Read(in_filePath);
        }

        /// <summary>
        /// モデル情報をファイルに出力します。
        /// </summary>
        /// <param name="in_filePath">出力ファイルパス</param>
        /// <param name="in_iodevInfo">モデル情報</param>
        /// <returns>処理結果</returns>
        public static int Write(string in_filePath, ModelInfoDataSet in_iodevInfo)
        {
            if (string.IsNullOrEmpty(in_filePath)) return -1;

            if (in_iodevInfo == null) return -1;

            var l_parser = new InfoFileParser();

            // Exceptions from the parser are not caught here, so 0 only means the write call
            // returned.
            l_parser.Write(in_filePath, in_iodevInfo);

            return 0;
        }
    }
}

/*
 * Loads and saves an IOSigInfo as a Shift_JIS text file made of brace-delimited blocks. Argument
 * guards and catch blocks turn every failure into a sentinel value instead of an exception. Read
 * hands the path to IOSigInfoFileReader and Write hands it to IOSigInfoFileWriter, each created
 * fresh per call, so nothing is kept between calls. NAME, EXTENSION and VERSION expose the private
 * constants to callers.
 */
using System;

namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    /// <summary>
    /// 信号情報ファイルアクセッサー class
    /// </summary>
    public class IOSigInfoFile
    {
        #region 属性
        /// <summary>
        /// ファイル名
        /// </summary>
        private const string FILE_NAME = "IOSignal.iosiginfo";

        /// <summary>
        /// ファイル種別
        /// </summary>
        private const string FILE_EXTENSION = "iosiginfo";

        /// <summary>
        /// フォーマットバージョン
        /// </summary>
        private const uint FILE_VERSION = 1;

        /// <summary>
        /// ファイル名
        /// </summary>
        public static string NAME => FILE_NAME;

        /// <summary>
        /// ファイル種別
        /// </summary>
        public static string EXTENSION => FILE_EXTENSION;

        /// <summary>
        /// フォーマットバージョン
        /// </summary>
        public static uint VERSION => FILE_VERSION;
        #endregion

        #region メソッド

        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <param name="filePath">読み込み対象ファイルの絶対パス</param>
        /// <returns></returns>
        public static IOSigInfo Read(string filePath)
        {
            // A null or empty path gives null before any file is opened, so callers only need to
            // test the result for null.
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // Any exception while opening, decoding or converting a value is swallowed and
            // reported as null, so a partly read IOSigInfo is never returned; one example is
            // Convert.ChangeType rejecting text in a numeric column.
            try
            {
                IOSigInfoFileReader reader = new IOSigInfoFileReader();
                return reader.Read(filePath, VERSION);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ファイルを書く
        /// </summary>
        /// <param name="filePath">出力先ファイルの絶対パス</param>
        /// <param name="iosiginfo">保存情報</param>
        /// <returns></returns>
        public static int Write(string filePath, IOSigInfo iosiginfo)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return -1;
            }

            if (iosiginfo == null)
            {
                return -1;
            }

            // On success this returns the writer's result, which is 0. It returns -1 for an empty
            // path, a null argument or any exception while writing, and in that case the target
            // may already be partly overwritten.
            try
            {
                IOSigInfoFileWriter writer = new IOSigInfoFileWriter();
                return writer.Write(filePath, iosiginfo);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion
    }
}

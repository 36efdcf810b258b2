/*
 * Decides whether two CANDB archives carry the same cansiginfo.bin by extracting each archive in
 * turn into one work folder and comparing the extracted bytes. Compare empties the folder before
 * each extraction so the second read cannot pick up the first archive's file. Tar chooses the 32-
 * or 64-bit archiver DLL to match the process, and CompareByteArray makes the final call through
 * memcmp. Any exception or archiver error gives false.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace BrariVan
{
    /// <summary>
    /// CANSigInfoファイル比較チェック
    /// </summary>
    static internal class CANSigInfoCheck
    {
        /// <summary>
        /// C標準比較関数(RW_CANInfoUtility.cpp準拠)
        /// memcmpは.Net標準にないため
        /// </summary>
        /// <param name="b1">比較用配列</param>
        /// <param name="b2">比較用配列</param>
        /// <param name="count">比較サイズ</param>
        /// <returns></returns>
        [DllImport("msvcrt.dll",
          CallingConvention = CallingConvention.Cdecl)]
        static extern int memcmp(
          byte[] b1,
          byte[] b2,
          UIntPtr count);

        [DllImport("tar32.dll", EntryPoint = "Tar", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int Tar32(IntPtr hWnd, string szCmdLine, StringBuilder szOutput, uint dwSize);

        [DllImport("tar64.dll", EntryPoint = "Tar", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int Tar64(IntPtr hWnd, string szCmdLine, StringBuilder szOutput, uint dwSize);

        /// <summary>
        /// CANSigInfo比較
        /// </summary>
        /// <param name="file1">圧縮ファイル名1</param>
        /// <param name="file2">圧縮ファイル名2</param>
        /// <param name="tmpPath">解凍展開先フォルダ</param>
        /// <returns>比較結果　TRUE:一致　FALSE:不一致</returns>
        static internal bool Compare(string file1, string file2, string tmpPath)
        {
            try
            {
                //ファイル名が同一ならば比較をしない
                if (file1 == file2)
                {
                    // Identical path strings count as a match without opening either file; the
                    // test is ordinal, so differently written paths to the same file are still
                    // compared by content.
                    return true;
                }
                
                //ファイルの存在確認
                if (!File.Exists(file1))
                {
                    return false;
                }
                if (!File.Exists(file2))
                {
                    return false;
                }

                //ワークフォルダクリーニング
                Clean(tmpPath);

                //cansiginfo.binファイル取得
                if (Tar(file1, tmpPath) < 0)
                {
                    return false;
                }
                //取得ファイルパス
                string canSigInfoPath = tmpPath + @"\cansiginfo.bin";
                //cansiginfo.binファイル内容取得
                byte[] data1 = null;
                // If an archive holds no cansiginfo.bin its data stays null, so two archives that
                // both lack it compare as equal, and one lacking it compares as different.
                if (File.Exists(canSigInfoPath))
                {
                    data1 = File.ReadAllBytes(canSigInfoPath);
                }

                //ワークフォルダクリーニング
                Clean(tmpPath);

                if (Tar(file2, tmpPath) < 0)
                {
                    return false;
                }
                //cansiginfo.binファイル内容取得
                byte[] data2 = null;
                if (File.Exists(canSigInfoPath))
                {
                    data2 = File.ReadAllBytes(canSigInfoPath);
                }

                //内容を比較
                if (CompareByteArray(data1, data2))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                //予期せぬ例外
                return false;
            }
        }

        /// <summary>
        /// フォルダクリーニング
        /// </summary>
        /// <param name="path">クリーニングフォルダ</param>
        private static void Clean(string path)
        {
            // Only files directly in the folder are deleted; subfolders and their contents remain.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                string[] files = Directory.GetFiles(path);
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// TAR実行
        /// </summary>
        /// <param name="filePath">圧縮ファイルパス</param>
        /// <param name="tmpPath">解凍フォルダパス</param>
        /// <returns>処理結果 0以上:コマンド正常終了 0未満:コマンドエラー終了</returns>
        private static int Tar(string filePath, string tmpPath)
        {
            // For a.tgz and C:\tmp the command line is --display-dialog=0 -xvf "a.tgz" -o "C:\tmp"
            // *.*, with both paths quoted so spaces do not split them.
            string arg = "--display-dialog=0 -" +
                         "xvf" +
                         " \"" +
                         filePath +
                         "\" -o \"" +
                         tmpPath +
                         "\" *.*";
            int ret = 0;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the DLL chosen
            // follows the process bitness.
            if (IntPtr.Size == 8)
            {
                ret = Tar64(IntPtr.Zero, arg, null, 0);
            }
            else
            {
                ret = Tar32(IntPtr.Zero, arg, null, 0);
            }

            return ret;
        }

        /// <summary>
        /// バイナリ配列内容比較
        /// </summary>
        /// <param name="data1">比較配列1</param>
        /// <param name="data2">比較配列2</param>
        /// <returns></returns>
        private static bool CompareByteArray(byte[] data1, byte[] data2)
        {
            bool result = false;

            // Reference equality covers both arrays being null, or the same array twice. memcmp is
            // reached only for two non-null arrays of equal length, and a length of 0 gives a
            // match.
            if (data1 == data2)
            {
                result = true;
            }
            else if (data1 != null && data2 != null)
            {
                if (data1.Length == data2.Length)
                {
                    result = (memcmp(data1, data2, (UIntPtr)data1.Length) == 0);
                }
            }

            return result;
        }
    }
}

using System.IO;

namespace NordaTec.Components.ModelDef
{
    class FileUtil
    {
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        public FileUtil()
        {
        }

        /// <summary>
        /// ファイルを削除します。
        /// </summary>
        /// <param name="fileInfo">ファイル情報</param>
        public static void DeleteFile(FileInfo fileInfo)
        {
            if (fileInfo == null)
            {
                return;
            }

            if (!fileInfo.Exists)
            {
                return;
            }

            // FileInfo.Delete fails on read-only files, so the flag is cleared first.
            if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                fileInfo.Attributes = FileAttributes.Normal;
            }

            fileInfo.Delete();
        }

        /// <summary>
        /// ファイルを削除します。
        /// </summary>
        /// <param name="filePath">ファイルのパス</param>
        public static void DeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            DeleteFile(new FileInfo(filePath));
        }

        /// <summary>
        /// ファイルを移動します。
        /// </summary>
        /// <param name="srcFilePath">移動元のファイルのパス</param>
        /// <param name="destFilePath">移動先のファイルのパス</param>
        public static void MoveFile(string srcFilePath, string destFilePath)
        {
            if (string.IsNullOrEmpty(srcFilePath))
            {
                return;
            }

            if (string.IsNullOrEmpty(destFilePath))
            {
                return;
            }

            // MoveTo fails if the destination exists, so any existing file there is deleted first,
            // once the source is known to exist.
            FileInfo fileInfo = new FileInfo(srcFilePath);
            if (fileInfo.Exists)
            {
                FileUtil.DeleteFile(destFilePath);
                fileInfo.MoveTo(destFilePath);
                // After MoveTo, fileInfo refers to the destination, so this resets the moved
                // file's attributes.
                fileInfo.Attributes = FileAttributes.Normal;
            }
        }
    }
}

/*
 * Deletes and moves files on disk while quietly ignoring null or empty paths and files that do not
 * exist. DeleteFile(string) wraps the path in a FileInfo and defers to DeleteFile(FileInfo).
 * MoveFile clears the destination through DeleteFile before moving, so a read-only file already at
 * the destination is also removed.
 */
using System.IO;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// The class provides basic functions for file operation.
    /// </summary>
    internal class FileUtil
    {
        #region constructor
        public FileUtil() { }
        #endregion

        #region methods
        /// <summary>
        /// Null or missing files are ignored, so calling this on a path that was never created is
        /// harmless.
        /// </summary>
        public static void DeleteFile(FileInfo fileInfo)
        {
            if(fileInfo == null)
            {
                return;
            }
            if(fileInfo.Exists)
            {
                // FileInfo.Delete refuses a read-only file, so the attributes are reset to Normal
                // first. This also drops any other attributes the file had.
                if((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fileInfo.Attributes = FileAttributes.Normal;
                }
                fileInfo.Delete();
            }
        }
        public static void DeleteFile(string filePath)
        {
            if(string.IsNullOrEmpty(filePath))
            {
                return;
            }
            DeleteFile(new FileInfo(filePath));
        }
        /// <summary>
        /// Does nothing when either path is null or empty or the source does not exist. An existing
        /// destination file is replaced.
        /// </summary>
        public static void MoveFile(string srcFilePath, string destFilePath)
        {
            if(string.IsNullOrEmpty(srcFilePath))
            {
                return;
            }
            if(string.IsNullOrEmpty(destFilePath))
            {
                return;
            }

            // MoveTo fails when the destination exists, so any file there is deleted first, once
            // the source is known to exist.
            var srcFile = new FileInfo(srcFilePath);
            if (srcFile.Exists)
            {
                DeleteFile(destFilePath);
                srcFile.MoveTo(destFilePath);
                // After MoveTo this FileInfo refers to the file at its new path, so the attributes
                // are reset on the moved file rather than the old location.
                srcFile.Attributes = FileAttributes.Normal;
            }
        }
        #endregion
    }
}

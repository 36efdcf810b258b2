/*
 * Deletes files and whole directory trees, clearing the read-only attribute first so the delete
 * calls are not refused; paths that do not exist are ignored.
 */
using System.IO;

namespace NordaTec.ASAM.XIL.Server.Helper
{
    internal static class FileHelper
    {
        public static void DeleteFile(FileInfo fileInfo)
        {
            if (fileInfo.Exists)
            {
                // XOR toggles the flag, which clears it here because the check found it set.
                if (fileInfo.Attributes.HasFlag(FileAttributes.ReadOnly))
                    fileInfo.Attributes ^= FileAttributes.ReadOnly;

                fileInfo.Delete();
            }
        }

        public static void DeleteDirectory(DirectoryInfo dirInfo)
        {
            if (dirInfo.Exists)
            {
                if (dirInfo.Attributes.HasFlag(FileAttributes.ReadOnly))
                    dirInfo.Attributes ^= FileAttributes.ReadOnly;

                // Contents go first because DirectoryInfo.Delete() without the recursive flag
                // fails on a non-empty directory.
                foreach (DirectoryInfo sub in dirInfo.GetDirectories())
                    DeleteDirectory(sub);

                foreach (FileInfo fi in dirInfo.GetFiles())
                    DeleteFile(fi);

                dirInfo.Delete();
            }
        }

        public static void DeleteDirectory(string dirPath)
        {
            DeleteDirectory(new DirectoryInfo(dirPath));
        }
    }
}

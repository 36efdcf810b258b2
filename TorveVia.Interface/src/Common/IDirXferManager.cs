/*
 * Contract for a manager that loads and saves a transfer configuration file, edits it in a
 * WinForms dialog, builds a transfer list, and creates directories and transfers files on a target
 * given by IP address.
 */
using TorveVia.Interface.Enum.DirXfer;
using System.Windows.Forms;

namespace TorveVia.Interface.Common
{
    public interface IDirXferManager
    {
        void LoadConfiguration(string filePath);
        void SaveConfiguration(string filePath);
        DialogResult ShowDirXferSetupDialog(IWin32Window owner = null);
        void GenerateXferList();
        void CreateDirectories(string ipAddress);
        void CreateDirectory(string ipAddress, string targetFolderPath);
        int TransferFiles(TransferTimingEnum transferTiming, string ipAddress);
    }
}

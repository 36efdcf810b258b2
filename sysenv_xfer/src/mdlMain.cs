/*
 * Runs an FTP upload job: with command-line arguments it collects definition files from a folder,
 * uploads the files they list to one host and logs each step; without arguments it shows Form1.
 * Main fills the shared static fields, opens the log, then calls CreateXferList before XferFiles,
 * which walks the list that CreateXferList built. Each definition becomes a clsXferFileInfo
 * through mdlXferDefReader.XferDefRead, which writes its errors to the same log, so log_writer
 * must be open before the scan starts. XferFiles sends every entry over a single connection
 * through the WinINet calls declared in mdlFTP.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace sysenv_xfer
{
    static class mdlMain
    {
        /// <summary>
        /// Filled by CreateXferList in scan order; XferFiles uploads the entries in that same
        /// order.
        /// </summary>
        public static List<clsXferFileInfo> xfer_list;
        public static string ipaddr;
        public static string rtmodulePath;
        public static StreamWriter log_writer;

        [STAThread()]
        public static void Main()
        {
            // Index 0 holds the program path, so arguments start at 1. Command-line mode expects
            // three of them: the FTP host, the remote folder used for "./" destinations, and the
            // folder to scan for definitions.
            string[] args = Environment.GetCommandLineArgs();
            xfer_list = new List<clsXferFileInfo>();

            if (args.Length > 1) {
                ipaddr = args[1];
                rtmodulePath = args[2];
                // If the scan folder doesn't exist, the run ends without writing a log or
                // transferring anything.
                if (Directory.Exists(args[3])) {
                    // The log is truncated on each run and written in Shift JIS.
                    log_writer = My.MyProject.Computer.FileSystem.OpenTextFileWriter(Path.Combine(args[3], "selvovan_xfer.log"), false, Encoding.GetEncoding("shift_jis"));
                    CreateXferList(args[3]);
                    XferFiles();
                    log_writer.Close();
                }
            }
            else {
                Application.Run(new sysenv_xfer.Form1());
            }
        }

        public static void CreateXferList(string search_path)
        {
            string[] Files;
            string[] dirs;
            string src_path;

            // Only the folder itself and its immediate subfolders are searched, so a definition
            // two levels down is not found.
            dirs = Directory.GetDirectories(search_path);
            Files = Directory.GetFiles(search_path, "*.xfer", SearchOption.TopDirectoryOnly);
            log_writer.WriteLine(search_path);

            foreach (string item in Files) {
                log_writer.WriteLine(item);
                // The definition's own folder becomes the source folder, so the file names it
                // lists are looked up beside it.
                src_path = Path.GetDirectoryName(item);
                clsXferFileInfo xferInfo = new clsXferFileInfo();
                xferInfo.Set_SrcPath(src_path);
                mdlXferDefReader.XferDefRead(item, ref xferInfo);
                // On a read error XferDefRead replaces the reference with null, so failed
                // definitions are skipped here.
                if (xferInfo != null)
                    xfer_list.Add(xferInfo);
            }

            foreach (string item in dirs) {
                Files = Directory.GetFiles(item, "*.xfer", SearchOption.TopDirectoryOnly);
                foreach (string defitem in Files) {
                    log_writer.WriteLine(defitem);
                    src_path = Path.GetDirectoryName(defitem);
                    clsXferFileInfo xferInfo = new clsXferFileInfo();
                    xferInfo.Set_SrcPath(src_path);
                    mdlXferDefReader.XferDefRead(defitem, ref xferInfo);
                    if (xferInfo != null)
                        xfer_list.Add(xferInfo);
                }
            }

        }

        public static void XferFiles()
        {
            bool rt;
            string dest_path;
            string dest_file;
            string src_file;
            string src_path;
            int hSession;
            int hConnect;
            int hFind;
            int i, j;
            short port_ftp = mdlFTP.INTERNET_DEFAULT_FTP_PORT;
            int connect_flag;
            mdlFTP.WIN32_FIND_DATA fileData = new mdlFTP.WIN32_FIND_DATA();
            fileData.cFileName = new string('\0', mdlFTP.MAX_PATH);
            string agent = "SelvoVanXfer";
            // Direct access ignores the proxy names; they are passed empty (a null by-reference
            // string cannot be marshalled under Mono).
            string proxy = "";
            string proxy_bypass = "";
            string user_name = My.MySettings.Default.FtpUserName;
            string password = My.MySettings.Default.FtpPassword;
            string find_path;

            // Passive mode makes the client open the data connections.
            connect_flag = mdlFTP.INTERNET_FLAG_PASSIVE;

            hSession = mdlFTP.InternetOpen(ref agent, mdlFTP.INTERNET_OPEN_TYPE_DIRECT, ref proxy, ref proxy_bypass, 0);
            hConnect = mdlFTP.InternetConnect(hSession, ref ipaddr, port_ftp, ref user_name, ref password, mdlFTP.INTERNET_SERVICE_FTP, connect_flag, 0);

            // A zero handle means the connection failed. Nothing is uploaded, and only the session
            // handle needs closing.
            if (hConnect == 0) {
                mdlFTP.InternetCloseHandle(hSession);
                log_writer.WriteLine("ftp connect error : " + ipaddr);
                return;
            }

            for (i = 0; i < xfer_list.Count; i++) {
                clsXferFileInfo xferInfo = xfer_list[i];
                src_path = xferInfo.Get_SrcPath();
                dest_path = xferInfo.Get_DstPath();
                // dest_file briefly holds the delete flag as text, until the upload loop reuses it
                // for file names.
                dest_file = System.Convert.ToString(xferInfo.Get_DeleteFlag());

                // A destination of exactly "./" goes to the rtmodulePath argument instead, and
                // deletion is turned off there whatever the definition says.
                if (dest_path == "./") {
                    dest_path = rtmodulePath;
                    dest_file = System.Convert.ToString(0);
                }
                // Return values are not checked, so a failed folder creation, such as for a folder
                // that already exists, does not stop the change into it.
                rt = mdlFTP.FtpCreateDirectory(hConnect, ref dest_path);
                rt = mdlFTP.FtpSetCurrentDirectory(hConnect, ref dest_path);

                // Only a flag of 1 clears the destination: every entry listed in the current
                // remote folder is deleted before the upload. A flag of 0 or 2 leaves existing
                // files in place.
                if (System.Convert.ToDouble(dest_file) == 1) {
                    find_path = "./";
                    // The first match must be collected before the loop, because
                    // InternetFindNextFile only returns entries after it.
                    hFind = mdlFTP.FtpFindFirstFile(hConnect, ref find_path, ref fileData, mdlFTP.INTERNET_FLAG_RELOAD, 0);
                    if (hFind != 0) {
                        List<string> del_names = new List<string>();
                        del_names.Add(fileData.cFileName);
                        do {
                            j = mdlFTP.InternetFindNextFile(hFind, ref fileData);
                            if (j != 0) {
                                del_names.Add(fileData.cFileName);
                            }
                        }
                        while (j != 0);
                        mdlFTP.InternetCloseHandle(hFind);
                        // Deleting starts only after the find handle is closed, so the listing is
                        // complete before the folder changes.
                        foreach (string del_item in del_names) {
                            string del_name = del_item;
                            rt = mdlFTP.FtpDeleteFile(hConnect, ref del_name);
                        }
                    }
                }

                for (j = 0; j < xferInfo.Get_XferFileCount(); j++) {
                    src_file = Path.Combine(src_path, xferInfo.Get_XferFileName(j));
                    dest_file = xferInfo.Get_XferFileName(j);
                    string _transTypeString;
                    // Mode 0 uploads as binary; any other value uploads as ASCII.
                    if (xferInfo.Get_XferMode(j) == 0) {
                        _transTypeString = System.Convert.ToString(mdlFTP.INTERNET_FLAG_TRANSFER_BINARY);
                    }
                    else {
                        _transTypeString = System.Convert.ToString(mdlFTP.INTERNET_FLAG_TRANSFER_ASCII);
                    }
                    rt = mdlFTP.FtpPutFile(hConnect, ref src_file, ref dest_file, System.Convert.ToInt32(_transTypeString), 0);
                    // Each upload is logged with the source, the remote path and name, and True or
                    // False from FtpPutFile. A failed upload doesn't stop the remaining files.
                    log_writer.WriteLine("xfer : " + src_file + " : " + dest_path + "/" + dest_file + " : " + rt.ToString());
                }
            }

            // The connection handle is closed before the session that owns it.
            mdlFTP.InternetCloseHandle(hConnect);
            mdlFTP.InternetCloseHandle(hSession);
        }
    }
}

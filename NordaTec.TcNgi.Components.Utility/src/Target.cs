/*
 * Deploys an I/O configuration archive from a host folder to a networked target, removes it again,
 * and reports whether the real-time module is loaded. The string and default-path overloads only
 * parse the address and supply DEFAULT_TARGET_PATH before calling the full IPAddress versions.
 * Each full version returns success at once for the loopback address. Otherwise it pings the
 * target, reads its capability record through TcNgiInfoClient.Get, connects a ClientController and
 * drives the target through UtilityClient shell commands before disconnecting. The ref flag
 * reports whether the work was actually done or, for ModelLoaded, whether the module is loaded.
 */
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.Common;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;

namespace NordaTec.TcNgi.Components.Utility
{
public static class Target
{
    /// <summary>
    /// Used whenever no target folder is given. The trailing slash matters because remote file
    /// paths are formed by plain concatenation.
    /// </summary>
    private const String DEFAULT_TARGET_PATH = "/home/and/rtmodule/";

    public static ReturnCode Transfer(string hostPath, string targetIPAddress, ref bool flag)
    {
        // TryParse overwrites this initial value in every case. An unparsable address returns
        // sys_Parameter without touching flag.
        IPAddress address = IPAddress.Parse("0.0.0.0");
        if(!IPAddress.TryParse(targetIPAddress, out address))
        {
            return ReturnCode.sys_Parameter;
        }

        return Transfer(hostPath, address, DEFAULT_TARGET_PATH, ref flag);
    }

    public static ReturnCode Transfer(string hostPath, IPAddress targetIPAddress, ref bool flag)
    {
        return Transfer(hostPath, targetIPAddress, DEFAULT_TARGET_PATH, ref flag);
    }

    public static ReturnCode Transfer(string hostPath, string targetIPAddress, string targetPath, ref bool flag)
    {
        IPAddress address = IPAddress.Parse("0.0.0.0");
        if(!IPAddress.TryParse(targetIPAddress, out address))
        {
            return ReturnCode.sys_Parameter;
        }

        return Transfer(hostPath, address, targetPath, ref flag);
    }

    /// <summary>
    /// The steps run in order: host folder check, loopback shortcut, ping, capability check,
    /// checksum comparison and Delete of the old files. Then it connects, creates the folder,
    /// uploads the checksum and the archive, extracts it and runs post-processing. Any exception
    /// becomes sys_Otherwise.
    /// </summary>
    public static ReturnCode Transfer(string hostPath, IPAddress targetIPAddress, string targetPath, ref bool flag)
    {
        string filePath;	// ホストPC上のモデルファイルパス
        string remotePath;	// ターゲット上のモデルファイルパス

        try
        {
            // ホストフォルダ存在確認
            if(!Directory.Exists(hostPath))
            {
                return ReturnCode.sys_file;
            }

            //--- TCP/IPアドレスが、127.0.0.1のとき、SIMulator転送は行わない
            if(targetIPAddress.Equals(IPAddress.Parse("127.0.0.1")))
            {
                return ReturnCode.r_SuccessCode;
            }

            // The flag is reset only after the loopback and host-folder checks, so those returns
            // leave the caller's value as it was.
            flag = false;
            filePath = "";
            remotePath = "";

            string targetModelPath = "";
            string workModelPath = "";

            // Null or empty means the default folder. Any other path gets a trailing slash, so
            // "/opt/x" becomes "/opt/x/" before file names are appended.
            if(string.IsNullOrEmpty(targetPath))
            {
                targetPath = DEFAULT_TARGET_PATH;
            }
            else if(!targetPath.EndsWith("/", StringComparison.Ordinal))
            {
                targetPath += "/";
            }

            using(Ping ping = new Ping())
            {
                // An unreachable target is reported as sys_Parameter, the same code used for a bad
                // address or a failed connect.
                if(ping.Send(targetIPAddress).Status != IPStatus.Success)
                {
                    return ReturnCode.sys_Parameter;
                }
            }

            // 古いRTMの場合は機能しない
            TcNgiInfo info = TcNgiInfoClient.Get(targetIPAddress);
            // A null record means the capability file could not be fetched or parsed. In that
            // case, and when IOCfg is false, the target is treated as not supporting this.
            if((info == null)||(!info.IOCfg))
            {
                return ReturnCode.sys_NotSupported;
            }

            FtpClient clientFtp = new FtpClient(targetIPAddress);

            // ホストPCのmd5ファイル読み込み((A)とする)
            filePath = Path.Combine(hostPath, @"iocfg.tar.gz.md5");
            if(!File.Exists(filePath))
            {
                return ReturnCode.sys_file;
            }

            using(StreamReader HostFileStreamReader = new StreamReader(filePath))
            {
                // Only the first line of each checksum file is compared, as a whole string.
                workModelPath = HostFileStreamReader.ReadLine();
            }

            // ターゲットのmd5ファイルをホストPCに読み込む。書き込み先はtmp.md5(一時ファイル)
            // 読み込んだファイルの内容を	targetModelpath(Ａとを比較)
            string tmpmd5File = Path.Combine(hostPath, @"tmp.md5");
            remotePath = targetPath + "iocfg.tar.gz.md5";
            // A zero result means the download succeeded, and the temporary copy in the host
            // folder is deleted right after reading. A failed download is not an error here; the
            // comparison below then runs against targetModelPath's initial value.
            if(clientFtp.DownloadFile(tmpmd5File, remotePath) == 0)
            {
                // TCIコンテナにアクセスできたことの確認
                using(StreamReader TargetFileStreamReader = new StreamReader(tmpmd5File))
                {
                    targetModelPath = TargetFileStreamReader.ReadLine();
                }
                //データの消去
                File.Delete(tmpmd5File);
            }

            // ホストPCとターゲット上のmd5のハッシュコードが同じ場合は転送しない
            if(workModelPath == targetModelPath)
            {
                return ReturnCode.r_SuccessCode;
            }


            // モデル削除のため、Delete関数を呼び出し
            bool delsuccflag = false;
            // Clears the previous model files from the target folder before the new archive is
            // uploaded. Delete opens and closes its own connection.
            ReturnCode sts = Delete(targetIPAddress, targetPath, ref delsuccflag);


            //--- ターゲットPCと通信接続
            ClientController rtmcontroller = new ClientController();
            rtmcontroller.Connect(targetIPAddress);
            if(!rtmcontroller.Connected)
            {
                return ReturnCode.sys_Parameter;
            }

            UtilityClient utilityClient = new UtilityClient(rtmcontroller);

            // mkdirを吐いて受付を作らせる
            string strShell = "mkdir -p " + QuoteShellArg(targetPath);
            utilityClient.ExecShellCommand(strShell);

            // Opens the folder recursively to all users after it has been created with its
            // parents.
            strShell = "chmod -R a+rwx " + QuoteShellArg(targetPath);
            utilityClient.ExecShellCommand(strShell);

            // FTP
            filePath = Path.Combine(hostPath, @"iocfg.tar.gz.md5");
            // This check repeats after the connection is open, and from here on every early return
            // disconnects first.
            if(!File.Exists(filePath))
            {
                rtmcontroller.DisConnect();
                return ReturnCode.sys_file;
            }

            remotePath = targetPath + "iocfg.tar.gz.md5";
            // The checksum is uploaded before the archive. A nonzero FtpClient result is reported
            // as sys_Otherwise.
            if(clientFtp.UploadFile(filePath, remotePath) != 0)
            {
                rtmcontroller.DisConnect();
                return ReturnCode.sys_Otherwise;
            }

            filePath = Path.Combine(hostPath, @"iocfg.tar.gz");
            if(!File.Exists(filePath))
            {
                rtmcontroller.DisConnect();
                return ReturnCode.sys_file;
            }
            remotePath = targetPath + "iocfg.tar.gz";
            if(clientFtp.UploadFile(filePath, remotePath) != 0)
            {
                rtmcontroller.DisConnect();
                return ReturnCode.sys_Otherwise;
            }

            // tar展開
            strShell = "tar xzf " + QuoteShellArg(remotePath) + " -C " + QuoteShellArg(targetPath);
            // remotePath still holds the archive path from the upload above, and -C extracts the
            // archive into the target folder.
            utilityClient.ExecShellCommand(strShell);

            // 展開後の後処理を実行
            strShell = "/home/and/bin/tcngi_xfer_postproc " + QuoteShellArg(targetPath);
            // The post-processing script receives the quoted target folder as its only argument.
            utilityClient.ExecShellCommand(strShell);

            // 通信切断
            rtmcontroller.DisConnect();

            // This line is reached only after every step, so true means a new archive was uploaded
            // and extracted.
            flag = true;

            return ReturnCode.r_SuccessCode;
        }
        catch(Exception)
        {
            return ReturnCode.sys_Otherwise;
        }
    }

    public static ReturnCode Delete(string targetIPAddress, ref bool flag)
    {
        IPAddress address = IPAddress.Parse("0.0.0.0");
        if(!IPAddress.TryParse(targetIPAddress, out address))
        {
            return ReturnCode.sys_Parameter;
        }

        return Delete(address, DEFAULT_TARGET_PATH, ref flag);
    }

    public static ReturnCode Delete(IPAddress targetIPAddress, ref bool flag)
    {
        return Delete(targetIPAddress, DEFAULT_TARGET_PATH, ref flag);
    }

    public static ReturnCode Delete(string targetIPAddress, string targetPath, ref bool flag)
    {
        IPAddress address = IPAddress.Parse("0.0.0.0");
        if(!IPAddress.TryParse(targetIPAddress, out address))
        {
            return ReturnCode.sys_Parameter;
        }

        return Delete(address, targetPath, ref flag);
    }

    /// <summary>
    /// Deletes the model files from the target folder. Nothing is done when the checksum file is
    /// absent. If a delete script is found in the folder it is run and then removed; otherwise a
    /// fixed list of files is removed with rm -f. flag becomes true only when one of the removal
    /// branches ran.
    /// </summary>
    public static ReturnCode Delete(IPAddress targetIPAddress, string targetPath, ref bool flag)
    {
        try
        {
            string remotePath;	// ターゲット上のモデルファイルパス

            //--- TCP/IPアドレスが、127.0.0.1のとき、SIMulator転送は行わない
            if(targetIPAddress.Equals(IPAddress.Parse("127.0.0.1")))
            {
                return ReturnCode.r_SuccessCode;
            }

            flag = false;

            // もし パスが Null または 空の場合
            // /home/and/rtmodule/ に設定する
            if(string.IsNullOrEmpty(targetPath))
            {
                targetPath = DEFAULT_TARGET_PATH;
            }
            else if(!targetPath.EndsWith("/", StringComparison.Ordinal))
            {
                targetPath += "/";
            }

            using(Ping ping = new Ping())
            {
                if(ping.Send(targetIPAddress).Status != IPStatus.Success)
                {
                    return ReturnCode.sys_Parameter;
                }
            }

            // 古いRTMの場合は機能しない
            TcNgiInfo info = TcNgiInfoClient.Get(targetIPAddress);
            if((info == null)||(!info.IOCfg))
            {
                return ReturnCode.sys_NotSupported;
            }

            //--- ターゲットPCと通信接続
            ClientController rtmcontroller = new ClientController();
            rtmcontroller.Connect(targetIPAddress);
            if(!rtmcontroller.Connected)
            {
                return ReturnCode.sys_Parameter;
            }

            UtilityClient utilityClient = new UtilityClient(rtmcontroller);
            // The quoted folder ends in a slash inside the quotes, so a file name appended right
            // after the closing quote still forms one shell word, e.g. '/opt/m/'iocfg.bin.
            string quotedPath = QuoteShellArg(targetPath);

            // ターゲット上にTCI出力ファイルが存在しなければ何もしない
            remotePath = targetPath + "iocfg.tar.gz.md5";
            // The shell prints the exit status of test, and 1 means the file is absent, so the
            // method returns success with flag still false. Any other number carries on, and
            // output that is not a number throws and becomes sys_Otherwise.
            string strShell = "test -f " + QuoteShellArg(remotePath) + "; echo $?";
            if(Convert.ToInt32(utilityClient.ExecShellCommandEx(strShell)) == 1)
            {
                rtmcontroller.DisConnect();
                return ReturnCode.r_SuccessCode;
            }

            // 消去スクリプトがあるか
            remotePath = targetPath + "tcngi_target_file_delete.sh";
            strShell = "test -f " + QuoteShellArg(remotePath) + "; echo $?";
            // Exit status 0 means the script exists. Any other status falls back to the fixed
            // list.
            if(Convert.ToInt32(utilityClient.ExecShellCommandEx(strShell)) == 0)
            {
                // 消去スクリプトを実行
                strShell = "sh " + quotedPath + "tcngi_target_file_delete.sh " + quotedPath;
                // The script gets the quoted folder as its argument and runs through
                // ExecShellCommandEx, whose output is discarded.
                utilityClient.ExecShellCommandEx(strShell);
                // 消去スクリプトを消去
                strShell = "rm -f " + quotedPath + "tcngi_target_file_delete.sh";
                utilityClient.ExecShellCommand(strShell);
            }
            else
            {
                // 消去スクリプトの（消し忘れ防止の）ため、ここでのみスペースまで記述
                string del_files = quotedPath + "iocfg.tar.gz ";
                del_files += quotedPath + "iocfg.tar.gz.md5 ";
                del_files += quotedPath + "iocfg.bin ";
                del_files += quotedPath + "evtcfg.bin ";
                del_files += quotedPath + "iodevprm.bin ";
                del_files += quotedPath + "iodevsig.bin ";
                del_files += quotedPath + "candbcfg.bin ";
                del_files += quotedPath + "lincfg.bin ";
                // The * patterns sit outside the quotes, so the remote shell expands them;
                // conv*.bin matches every .bin file in the folder whose name starts with conv.
                del_files += quotedPath + "conv*.bin ";
                del_files += quotedPath + "pat*.bin ";
                del_files += quotedPath + "cansiginfo.bin ";
                del_files += quotedPath + "linsiginfo.bin ";
                del_files += quotedPath + "relaycfg.bin ";
                del_files += quotedPath + "libtcngi_user_def_calc.* ";

                strShell = "rm -f " + del_files;
                utilityClient.ExecShellCommand(strShell);
            }

            // 通信切断
            rtmcontroller.DisConnect();

            flag = true;

            return ReturnCode.r_SuccessCode;
        }
        catch(Exception)
        {
            return ReturnCode.sys_Otherwise;
        }
    }

    public static ReturnCode ModelLoaded(string targetIPAddress, ref bool flag)
    {
        IPAddress address = IPAddress.Parse("0.0.0.0");
        if(!IPAddress.TryParse(targetIPAddress, out address))
        {
            return ReturnCode.sys_Parameter;
        }

        return ModelLoaded(address, ref flag);
    }

    /// <summary>
    /// Reports through flag whether the target's executing module type is RtModule. Success is
    /// returned either way, and a loopback call returns success with flag untouched.
    /// </summary>
    public static ReturnCode ModelLoaded(IPAddress targetIPAddress, ref bool flag)
    {
        try
        {
            //--- TCP/IPアドレスが、127.0.0.1のとき、SIMulator転送は行わない
            if(targetIPAddress.Equals(IPAddress.Parse("127.0.0.1")))
            {
                return ReturnCode.r_SuccessCode;
            }

            flag = false;

            using(Ping ping = new Ping())
            {
                if(ping.Send(targetIPAddress).Status != IPStatus.Success)
                {
                    return ReturnCode.sys_Parameter;
                }
            }

            // 古いRTMの場合は機能しない
            TcNgiInfo info = TcNgiInfoClient.Get(targetIPAddress);
            if((info == null)||(!info.IOCfg))
            {
                return ReturnCode.sys_NotSupported;
            }

            //--- ターゲットPCと通信接続
            ClientController rtmcontroller = new ClientController();
            rtmcontroller.Connect(targetIPAddress);
            if(!rtmcontroller.Connected)
            {
                return ReturnCode.sys_Parameter;
            }

            //--- モジュール情報チェック
            UtilityClient utilityClient = new UtilityClient(rtmcontroller);
            if(utilityClient.GetExecModuleType() == ModuleType.RtModule)
            {
                flag = true;
            }

            // 通信切断
            rtmcontroller.DisConnect();

            return ReturnCode.r_SuccessCode;
        }
        catch(Exception)
        {
            return ReturnCode.sys_Otherwise;
        }
    }

    // シェル引数としてシングルクォートで囲む
    private static string QuoteShellArg(string value)
    {
        // Wraps the value in single quotes and turns each embedded quote into '\'' (close, escaped
        // quote, reopen), so a'b becomes 'a'\''b'.
        return "'" + value.Replace("'", "'\\''") + "'";
    }
}
}

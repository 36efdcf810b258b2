/*
 * Handles the mailslot commands that MainThread receives and gets model files to the remote
 * target. ProcessMailslots reads one pending message, and GetMessage splits it into tokens and
 * expands character-code macros in the second token. The first token then picks a command, which
 * is run inline, raised as an event or queued as a task. CreateRTMapFile turns the configured
 * mappings into XML .map files through XMLSerialize, and TransmitRTMapFiles uploads them one by
 * one through TransmitFileByFTP, stopping at the first failure. StoreInfoFiles copies info and IO
 * configuration files into a resource folder. EnableDataLog holds m_dataLogAccessLockObj while it
 * reports progress through an optional status channel.
 */
using BrariVan.Properties;
using NordaTec.TcNgi.Components.ModelAccessor;
using Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using static BrariVan.ADXPRTSCommdClient;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum;
using TorveVia.Interface.Enum.Log;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.DataLog;
using System.Text.RegularExpressions;

namespace BrariVan
{
    public partial class MainThread : IDisposable
    {
        /// <summary>
        /// Creates the RTMap files.
        /// </summary>
        /// <param name="workFolderPath">Private path</param>
        /// <param name="fileType">Type of file</param>
        /// <returns>created files path.</returns>
        private string CreateRTMapFile(string workFolderPath, FileTypeEnum fileType)
        {
            // validFilePath stays empty unless serialization succeeds, so callers get an empty
            // string on failure. The All case never assigns it, so that case returns an empty
            // string even when its file is written.
            var validFilePath = string.Empty;
            var createFilePath = string.Empty;

            // The folder is created and marked hidden only when it does not exist yet, and an
            // existing folder keeps its attributes. CreateDirectory also creates any missing
            // parent folders.
            if (false == Directory.Exists(workFolderPath))
            {
                Directory.CreateDirectory(workFolderPath);
                var folder = new DirectoryInfo(workFolderPath);
                // OR-ing in Hidden keeps the attributes the new folder already has.
                folder.Attributes = folder.Attributes | FileAttributes.Hidden;
            }

            switch (fileType)
            {
                case FileTypeEnum.Signals:
                    List<MapSysCode> mapsSignal = new List<MapSysCode>();

                    // Each configured signal mapping becomes a MapSysCode built from its channel
                    // name and remote index, in configuration order.
                    foreach (var mapInfo in Config.MappingSignals)
                    {
                        var mapSysCode = new MapSysCode(mapInfo.ChannelName, mapInfo.RemoteIndex);
                        mapsSignal.Add(mapSysCode);
                    }

                    // The enum name gives the file name, so this writes "Signals.map" in the work
                    // folder. The other cases follow the same pattern.
                    createFilePath = Path.Combine(workFolderPath, FileTypeEnum.Signals + ".map");

                    // The path is reported only when XMLSerialize returns true. On failure the
                    // error has already been logged and the empty string is returned.
                    if (XMLSerialize(typeof(List<MapSysCode>), mapsSignal, createFilePath))
                    {
                        validFilePath = createFilePath;
                    }

                    break;

                case FileTypeEnum.Parameters:

                    List<MapSysCode> mapsParameter = new List<MapSysCode>();

                    // Built the same way as the signal list, from the parameter mappings, and
                    // written to "Parameters.map".
                    foreach (var mapInfo in Config.MappingParameters)
                    {
                        var mapSysCode = new MapSysCode(mapInfo.ChannelName, mapInfo.RemoteIndex);
                        mapsParameter.Add(mapSysCode);
                    }

                    createFilePath = Path.Combine(workFolderPath, FileTypeEnum.Parameters + ".map");

                    if (XMLSerialize(typeof(List<MapSysCode>), mapsParameter, createFilePath))
                    {
                        validFilePath = createFilePath;
                    }

                    break;

                case FileTypeEnum.SystemParameters:
                    List<MapSysCodeSysParam> mapsSysParam = new List<MapSysCodeSysParam>();

                    // Get mappings are added first and Set mappings after them, so both share one
                    // list and one file, with the Get entries ahead of the Set entries.
                    foreach (var mapInfo in Config.MappingSystemParametersGet)
                    {
                        mapsSysParam.Add(new MapSysCodeSysParam(mapInfo));
                    }

                    foreach (var mapInfo in Config.MappingSystemParametersSet)
                    {
                        mapsSysParam.Add(new MapSysCodeSysParam(mapInfo));
                    }

                    createFilePath = Path.Combine(workFolderPath, FileTypeEnum.SystemParameters + ".map");

                    if (XMLSerialize(typeof(List<MapSysCodeSysParam>), mapsSysParam, createFilePath))
                    {
                        validFilePath = createFilePath;
                    }

                    break;

                case FileTypeEnum.All:
                    var settingInfoList = new List<SettingInfo>();
                    // Every value of ModelCore.SettingInfoList is wrapped in a SettingInfo. The
                    // dictionary's value order decides the element order in the file.
                    foreach (var v in ModelCore.SettingInfoList.Values)
                    {
                        settingInfoList.Add(new SettingInfo(v));
                    }
                    // The return value is discarded here, so a failure shows only in the log.
                    XMLSerialize(typeof(List<SettingInfo>), settingInfoList, Path.Combine(workFolderPath, FileTypeEnum.All + ".map"));
                    break;
            }

            return validFilePath;
        }

        /// <summary>
        /// Saves data after serialization.
        /// </summary>
        /// <param name="type">Type of data</param>
        /// <param name="source">data to store</param>
        /// <param name="filePath">File path</param>
        /// <returns>result</returns>
        private bool XMLSerialize(Type type, object source, string filePath)
        {
            try
            {
                // The serializer is built for the type passed in, which must describe source, e.g.
                // typeof(List<MapSysCode>) for a list of MapSysCode.
                XmlSerializer serializer = new XmlSerializer(type);
                // With append set to false, any existing file is truncated, and Encoding.UTF8
                // writes a byte-order mark ahead of the XML. The using block closes the file
                // before the method returns true.
                using (var stream = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    serializer.Serialize(stream, source);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad path, denied access or a type the serializer cannot
                // handle, is logged with the full exception and turned into false. Nothing is
                // thrown to the caller, and when m_log is null the failure is silent.
                m_log?.LogMessage(LogLevel.Error, $"Error saving {filePath}.:{ex} ", false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Transmit RTMap files.
        /// </summary>
        /// <param name="fileList">List of RTMap file info</param>
        /// <returns>result</returns>
        private bool TransmitRTMapFiles(Dictionary<FileTypeEnum, string> fileList)
        {
            // Only the dictionary's values, the file paths, are used and the keys are ignored. An
            // empty dictionary yields true.
            foreach (var file in fileList.Values)
            {
                // A missing local file fails the whole batch at once, and files later in the
                // enumeration are not sent.
                if (File.Exists(file))
                {
                    // The remote URI is k_adxprts_Ftp followed by the configured server, "/tmp/"
                    // and the bare file name, so a local ".../Signals.map" lands as
                    // "/tmp/Signals.map" on the target. The first failed upload ends the loop.
                    if (!TransmitFileByFTP(file, k_adxprts_Ftp + Config.RemoteServer + @"/tmp/" + Path.GetFileName(file), @"<ftp-user>", @"<ftp-password>"))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Transmit file by FTP.
        /// </summary>
        /// <param name="upFile">Up load file</param>
        /// <param name="URI">URI</param>
        /// <param name="userName">User name for FTP</param>
        /// <param name="password">Password</param>
        /// <returns>result</returns>
        private bool TransmitFileByFTP(string upFile, string URI, string userName, string password)
        {
            // A missing file returns false here without any log entry.
            if (!File.Exists(upFile))
            {
                return false;
            }
            try
            {
                // new Uri throws UriFormatException on a malformed address, which lands in the
                // catch below and becomes false.
                var ftp = (FtpWebRequest)(WebRequest.Create(new Uri(URI)));
                ftp.Credentials = new NetworkCredential(userName, password);
                ftp.Method = WebRequestMethods.Ftp.UploadFile;
                // With KeepAlive false the control connection closes after this one upload, and
                // UseBinary sends the bytes unchanged. UsePassive false selects active mode, where
                // the server connects back to this machine, and Proxy null bypasses any default
                // proxy.
                ftp.KeepAlive = false;
                ftp.UseBinary = true;
                ftp.UsePassive = false;
                ftp.Proxy = null;

                // The request stream must be disposed before GetResponse is called, because
                // closing it ends the upload. That is why the copy loop sits in its own using
                // block.
                using (var inSteram = ftp.GetRequestStream())
                {
                    using (var fileStream = new FileStream(upFile, FileMode.Open, FileAccess.Read))
                    {
                        // The file is copied in chunks of STRING_CAPACITY bytes. Read returning 0
                        // marks end of file, and only bytesRead bytes of the last partial chunk
                        // are written.
                        byte[] buffer = new byte[STRING_CAPACITY];
                        while (true)
                        {
                            int bytesRead = fileStream.Read(buffer, 0, buffer.Length);
                            if (bytesRead == 0)
                                break;
                            inSteram.Write(buffer, 0, bytesRead);
                        }
                    }
                }

                using (var ftpResponse = (FtpWebResponse)(ftp.GetResponse()))
                {
                    // ClosingData is the FTP 226 reply meaning the transfer completed. Any other
                    // status is logged with its description and reported as a failure.
                    if (ftpResponse.StatusCode != FtpStatusCode.ClosingData)
                    {
                        m_log?.LogMessage(LogLevel.Error, $"Error TransportRTMapFile:{ftpResponse.StatusCode}: {ftpResponse.StatusDescription}", false);
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Network, credential and file errors all end here as false, with the exception
                // logged.
                m_log?.LogMessage(LogLevel.Error, $"Error TransportRTMapFile: {ex}", false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores information files
        /// </summary>
        /// <returns>KeyValuePair<string file path, string store file path></returns>
        private Dictionary<string, string> StoreInfoFiles()
        {
            var targetName = Config.DriverName;

            // Keys are local source paths and values are destination paths in the resource folder.
            // A pair is added only when its source file exists.
            var storeFileList = new Dictionary<string, string>();

            try
            {
                var resourceFolderPath = new StringBuilder(512);

                // The imported INI reader fills resourceFolderPath with the text read for
                // "$SUPPORTDIR\VXI", up to the builder's 512-character capacity. That text is the
                // destination folder for every copy below.
                Model.ImportedAPI.INIReadEx(null, null, @"$SUPPORTDIR\VXI", resourceFolderPath, resourceFolderPath.Capacity, null);

                var resourcePath = resourceFolderPath.ToString();

                //Module infomation
                var infoPath1 = Path.Combine(Config.LocalModelFolderPath, Config.InfoName);

                // Destination names start with Config.DriverName. Here and for .iodevinfo an
                // extension is appended after a dot, so "Drv" gives "Drv.info".
                var infoPath2 = Path.Combine(resourcePath, targetName + ".info");

                if (System.IO.File.Exists(infoPath1))
                {
                    storeFileList.Add(infoPath1, infoPath2);
                }

                //IO Configuration

                var ioFolderPath = Config.LocalIOFolderPath;
                // Only the base name of the IO configuration file is kept. "C:\io\Bench.xml"
                // yields "Bench", so the source is "Bench.iodevinfo" in LocalIOFolderPath.
                var ioFileName = Path.GetFileNameWithoutExtension(Config.IOConfigFilePath);

                var ioDevFilePath1 = Path.Combine(ioFolderPath, ioFileName + ".iodevinfo");
                var ioDevFilePath2 = Path.Combine(resourcePath, targetName + ".iodevinfo");

                if (File.Exists(ioDevFilePath1))
                {
                    storeFileList.Add(ioDevFilePath1, ioDevFilePath2);
                }

                var ioTarFilePath1 = Path.Combine(ioFolderPath, "iocfg.tar.gz");
                // The remaining destinations join the driver name and the fixed file name with no
                // separator, so "Drv" gives "Drviocfg.tar.gz".
                var ioTarFilePath2 = Path.Combine(resourcePath, targetName + "iocfg.tar.gz");

                if (File.Exists(ioTarFilePath1))
                {
                    storeFileList.Add(ioTarFilePath1, ioTarFilePath2);
                }

                // The .md5 file is checked and copied on its own, so either it or the archive may
                // be present without the other.
                var ioMd5FilePath1 = Path.Combine(ioFolderPath, "iocfg.tar.gz.md5");
                var ioMd5FilePath2 = Path.Combine(resourcePath, targetName + "iocfg.tar.gz.md5");

                if (File.Exists(ioMd5FilePath1))
                {
                    storeFileList.Add(ioMd5FilePath1, ioMd5FilePath2);
                }

                var canSigFilePath1 = Path.Combine(ioFolderPath, "CANSignal.cansiginfo");
                var canSigFilePath2 = Path.Combine(resourcePath, targetName + "CANSignal.cansiginfo");

                if (File.Exists(canSigFilePath1))
                {
                    storeFileList.Add(canSigFilePath1, canSigFilePath2);
                }

                var relayFilePath1 = Path.Combine(ioFolderPath, "Relay.relayinfo");
                var relayFilePath2 = Path.Combine(resourcePath, targetName + "Relay.relayinfo");

                if (File.Exists(relayFilePath1))
                {
                    storeFileList.Add(relayFilePath1, relayFilePath2);
                }

                var ioSigFilePath1 = Path.Combine(ioFolderPath, "IOSignal.iosiginfo");
                var ioSigFilePath2 = Path.Combine(resourcePath, targetName + "IOSignal.iosiginfo");

                if (File.Exists(ioSigFilePath1))
                {
                    storeFileList.Add(ioSigFilePath1, ioSigFilePath2);
                }

                // Copying starts only after all pairs are collected, and existing destination
                // files are overwritten.
                foreach (var info in storeFileList)
                {
                    File.Copy(info.Key, info.Value, true);
                }
            }
            catch
            {
                // Any exception while reading the folder, building paths or copying discards the
                // list and returns an empty dictionary. Files copied before the failure stay in
                // place, and callers cannot tell "nothing to copy" from "failed".
                storeFileList = new Dictionary<string, string>();
            }

            return storeFileList;
        }

        /// <summary>
        /// Processes the mail slots.
        /// </summary>
        private void ProcessMailslots()
        {
            try
            {
                // Both buffers start with STRING_CAPACITY. Their capacities are passed as the
                // sizes, which CheckMailslot updates by reference.
                var name = new StringBuilder(STRING_CAPACITY);
                var nameSize = name.Capacity;

                var message = new StringBuilder(STRING_CAPACITY);
                var msgSize = message.Capacity;
                var priority = 0;

                // At most one pending message is read per call. m_mailslotHandleRemote is passed
                // by reference so the imported call can update it.
                Model.ImportedAPI.CheckMailslot(ref m_mailslotHandleRemote, name, ref nameSize, message, ref msgSize, ref priority);

                // A size of zero means no message was waiting, and the method returns without
                // doing anything.
                if (msgSize > 0)
                {
                    m_log?.LogMessage(LogLevel.Debug, $"Recieved MailSlot Message: {message.ToString()}", false);
                }
                else
                {
                    return;
                }

                // GetMessage splits the text into tokens: token 0 is the command and the rest are
                // its arguments. It returns null if splitting throws.
                var messages = GetMessage(message.ToString());

                var arg = String.Empty;
                var mailslotMsgEnum = MailSlotMsgEnum.HELP;

                // Enum.TryParse with ignoreCase accepts "startmodel" as STARTMODEL, and it also
                // maps numeric strings to enum values. Null tokens, an empty token array or an
                // unknown word skip the switch with no log entry.
                if (messages != null &&
                    messages.Length > 0 &&
                    Enum.TryParse(messages[0], true, out mailslotMsgEnum))
                {
                    switch (mailslotMsgEnum)
                    {
                        // Help
                        case MailSlotMsgEnum.HELP:
                            break;

                        // Die command
                        case MailSlotMsgEnum.DIE:
                            // Clearing Running is a stop signal for whatever loop reads it; this
                            // method stops nothing itself.
                            Running = false;
                            break;

                        // Change ADXPRTS-UI Form
                        case MailSlotMsgEnum.SHOW:
                        case MailSlotMsgEnum.HIDE:
                        case MailSlotMsgEnum.MINIMIZE:
                        case MailSlotMsgEnum.RESTORE:
                            // Window commands go straight to any subscribers, and nothing happens
                            // if none is attached.
                            FormWindowStatusChanged?.Invoke(mailslotMsgEnum);
                            break;

                        // Model execution
                        case MailSlotMsgEnum.STARTMODEL:
                            // Execution commands need a connected target. Otherwise only a warning
                            // is logged and the mode is left unchanged.
                            if (m_bRemoteConnected)
                            {
                                SetExecuteMode(ExecMode.Normal);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_NOTARGET, false);
                            }
                            break;

                        case MailSlotMsgEnum.PAUSEMODEL:
                            if (m_bRemoteConnected)
                            {
                                SetExecuteMode(ExecMode.Pause);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_NOTARGET, false);
                            }
                            break;

                        case MailSlotMsgEnum.STOPMODEL:
                            if (m_bRemoteConnected)
                            {
                                // STOPMODEL maps to ExecMode.Reload, not to a separate stop mode.
                                SetExecuteMode(ExecMode.Reload);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_NOTARGET, false);
                            }
                            break;

                        case MailSlotMsgEnum.RELOADMODEL:
                            // The optional second token is passed on, and with no argument the
                            // callee gets an empty string.
                            arg = messages.Length > 1 ? messages[1] : string.Empty;

                            ReloadModel(arg);
                            break;

                        case MailSlotMsgEnum.UPDATEMODEL:
                            arg = messages.Length > 1 ? messages[1] : string.Empty;

                            UpdateModel(arg);
                            break;

                        case MailSlotMsgEnum.UPDATEHANDLELIST:
                            UpdateMappingHandleList();
                            break;

                        // Change DataLog
                        case MailSlotMsgEnum.SHOWDATALOG:
                        case MailSlotMsgEnum.ENABLEDATALOG:
                        case MailSlotMsgEnum.DISABLEDATALOG:
                        case MailSlotMsgEnum.STARTDATALOG:
                        case MailSlotMsgEnum.STOPDATALOG:
                        case MailSlotMsgEnum.GETDATALOGFAILCOUNT:
                        case MailSlotMsgEnum.CHANGEDATALOGFILENAME:
                        case MailSlotMsgEnum.REENABLEDATALOG:
                            if (m_bRemoteConnected)
                            {
                                // The whole token array, command included, goes to the handler,
                                // which reads its own arguments from it.
                                DataLogActionEvent?.Invoke(mailslotMsgEnum, messages);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_NOTARGET, false);
                            }
                            break;

                        // Change CANMonitor
                        case MailSlotMsgEnum.SHOWCANMONITOR:
                            if (m_bRemoteConnected)
                            {
                                // CAN monitor and relay panel commands need both a connected
                                // target and IO configuration enabled in Config. Each missing
                                // condition logs its own warning.
                                if (Config.IOConfigEnable)
                                {
                                    CANMonitorActionEvent?.Invoke(mailslotMsgEnum);
                                }
                                else
                                {
                                    m_log?.LogMessage(LogLevel.Warning, Resources.Msg_ProjectIsNotUseIOConfigurator, false);
                                }
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_NOTARGET, false);
                            }
                            break;

                        // Change RelayPanel
                        case MailSlotMsgEnum.SHOWRELAYPANEL:
                        case MailSlotMsgEnum.UPDATERELAYPANEL:
                        case MailSlotMsgEnum.IMPORTRELAYPANELRELAYSETTING:
                        case MailSlotMsgEnum.IMPORTRELAYPANELPOWERSETTING:
                            if (m_bRemoteConnected)
                            {
                                if (Config.IOConfigEnable)
                                {
                                    RelayControlActionEvent?.Invoke(mailslotMsgEnum, messages);
                                }
                                else
                                {
                                    m_log?.LogMessage(LogLevel.Warning, Resources.Msg_ProjectIsNotUseIOConfigurator, false);
                                }
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_NOTARGET, false);
                            }
                            break;

                        // DataStore Dialog
                        case MailSlotMsgEnum.SHOWDATASTOREDIALOG:
                            // This event is raised whatever the connection state.
                            DataStoreActionEvent?.Invoke(mailslotMsgEnum);
                            break;

                        // Active TestBench Methods
                        case MailSlotMsgEnum.GETSIGNAL:
                            if (messages.Length == 4)
                            {
                                // The accessor runs on a task so this poll is not blocked, and
                                // exceptions thrown inside the task are not seen by this method's
                                // catch. Its arguments are the three tokens after the command,
                                // e.g. "GETSIGNAL a b c".
                                Task.Factory.StartNew(() =>
                                {
                                    GetSignalAsync(messages[1], messages[2], messages[3]);
                                });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.GETPARAM:
                            if (messages.Length == 4)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    GetParamAsync(messages[1], messages[2], messages[3]);
                                });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.SETPARAM:
                            // The token count picks the overload, two or three arguments, and any
                            // other count logs WARN_INVALID_ARGUMENT.
                            if (messages.Length == 3)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    SetParamAsync(messages[1], messages[2]);
                                });
                            }
                            else if (messages.Length == 4)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    SetParamAsync(messages[1], messages[2], messages[3]);
                                });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.GETMULTISIGNAL:
                            // GETMULTISIGNAL, GETMULTIPARAM and SETMULTIPARAM each take one or two
                            // arguments and choose the call by count.
                            if (messages.Length == 2)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    GetMultiSignalAsync(messages[1]);
                                });
                            }
                            else if (messages.Length == 3)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    GetMultiSignalAsync(messages[1], messages[2]);
                                });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.GETMULTIPARAM:
                            if (messages.Length == 2)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    GetMultiParamAsync(messages[1]);
                                });
                            }
                            else if (messages.Length == 3)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    GetMultiParamAsync(messages[1], messages[2]);
                                });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.SETMULTIPARAM:
                            if (messages.Length == 2)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    // With only one argument, null is passed explicitly as the
                                    // second.
                                    SetMultiParamAsync(messages[1], null);
                                });
                            }
                            else if (messages.Length == 3)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    SetMultiParamAsync(messages[1], messages[2]);
                                });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.RELOADPARAM:
                            arg = messages.Length > 1 ? messages[1] : string.Empty;

                            // RELOADPARAM runs synchronously on this thread, like RELOADMODEL and
                            // UPDATEMODEL.
                            ReloadParam(arg);
                            break;

                        case MailSlotMsgEnum.LOADTOTABLE:
                            // With three tokens "true" is passed as the third argument, and with
                            // four that token is passed through. Five or more add token 4 and
                            // ignore the rest, so "LOADTOTABLE t f" calls LoadToTable("t", "f",
                            // "true").
                            if (messages.Length == 3)
                            {
                                Task.Factory.StartNew(() => { LoadToTable(messages[1], messages[2], "true"); });
                            }
                            else if (messages.Length == 4)
                            {
                                Task.Factory.StartNew(() => { LoadToTable(messages[1], messages[2], messages[3]); });
                            }
                            else if (messages.Length > 4)
                            {
                                Task.Factory.StartNew(() => { LoadToTable(messages[1], messages[2], messages[3], messages[4]); });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.LOADFROMTABLE:
                            // Two arguments call the short overload, while three or more pass
                            // token 3 and ignore any beyond it.
                            if (messages.Length == 3)
                            {
                                Task.Factory.StartNew(() => { LoadFromTable(messages[1], messages[2]); });
                            }
                            else if (messages.Length > 3)
                            {
                                Task.Factory.StartNew(() => { LoadFromTable(messages[1], messages[2], messages[3]); });
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.EXISTS:
                            if (messages.Length == 4)
                            {
                                // EXISTS and GETDRVPROP run synchronously on this thread and need
                                // exactly three arguments.
                                CheckSigParamExists(messages[1], messages[2], messages[3]);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }

                            break;

                        case MailSlotMsgEnum.GETDRVPROP:
                            if (messages.Length == 4)
                            {
                                GetDrvProp(messages[1], messages[2], messages[3]);
                            }
                            else
                            {
                                m_log?.LogMessage(LogLevel.Warning, Resources.WARN_INVALID_ARGUMENT, false);
                            }
                            break;

                        case MailSlotMsgEnum.SETMODELERRVAL:
                            // messages always has at least one token here. A bare command
                            // therefore sends an empty string, and otherwise token 1 is sent and
                            // extra tokens are ignored.
                            if (messages.Length == 1)
                            {
                                SetModelErrorToChannel(string.Empty);
                            }
                            else if (messages.Length > 1)
                            {
                                SetModelErrorToChannel(messages[1]);
                            }
                            break;
                        // Take a snap of Real Time display group
                        case MailSlotMsgEnum.SNAP:
                            // A snapshot is taken only when the model is not in Normal mode, so in
                            // Normal mode SNAP does nothing. The output file name is fixed.
                            if (ModelExecMode != ExecMode.Normal)
                            {
                                TakeSnapEvent?.Invoke("Snap.txt");
                            }
                            break;
                        // Save Target Info
                        case MailSlotMsgEnum.SAVETARGETINFO:
                            // SAVETARGETINFO reports Done immediately and does no other work here.
                            OnConfirmSaveTargetInfoEvent(SaveTargetInfoErrorCode.Done);
                            break;

                        //Active & Deactive can channel
                        case MailSlotMsgEnum.ACTIVECANCHANNEL:
                        case MailSlotMsgEnum.DEACTIVECANCHANNEL:
                            // Exactly one argument is needed, and other counts leave the switch
                            // without a log entry. Activation passes 1 and deactivation passes 0
                            // for the parsed channel, so "ACTIVECANCHANNEL 2" calls
                            // SetConfigComm(2, 1).
                            if (messages.Length == 2)
                            {
                                // uint.TryParse rejects negative and non-numeric text, which is
                                // logged as an error.
                                if (uint.TryParse(messages[1], out var canChannel))
                                {
                                    if (mailslotMsgEnum == MailSlotMsgEnum.ACTIVECANCHANNEL)
                                    {
                                        IOCmdFuncProc.SetConfigComm(canChannel, 1);
                                    }
                                    else
                                    {
                                        IOCmdFuncProc.SetConfigComm(canChannel, 0);
                                    }
                                }
                                else
                                {
                                    m_log?.LogMessage(LogLevel.Error, $"Cannot convert: {messages[1]}", false);
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack. The exception does not
                // escape, so the caller can keep polling.
                m_log?.LogMessage(LogLevel.Error, $"Error processing mailslots: {ex.Message}", false);
            }
        }

        /// <summary>
        /// Gets Message 
        /// Specification : When First and second argument adjustment is for first and second like below :"ADXPRTSComm "Active '%#65#%harinezumi2' ""
        /// </summary>
        /// <param name="message">Mail Slot Message</param>
        /// <returns>message array</returns>
        private string[]? GetMessage(string message)
        {
            string[]? strArrayToReturn = null;
            try
            {
                var messageList = new List<string>();
                // In a verbatim string each doubled quote is one quote character. The pattern
                // therefore matches either a run from one quote to the next, spaces included, or a
                // run of non-space characters, so GETPARAM "a b" c yields three matches.
                var splitPattern = @"""(""|[^""])*?""|[^ ]+";

                foreach (Match match in Regex.Matches(message, splitPattern))
                {
                    // Trim removes every leading and trailing quote character, so "a b" becomes a
                    // b, while quotes inside a token stay.
                    var str = match.Value.Trim('"');
                    messageList.Add(str);
                }

                strArrayToReturn = messageList.ToArray();
            }
            catch (Exception)
            {
                // An exception from splitting, for instance on a null message, is logged and null
                // is returned, which ProcessMailslots treats as no command.
                m_log?.LogMessage(LogLevel.Warning, $"{MethodBase.GetCurrentMethod().Name}:Invalid arguments.", false);
                strArrayToReturn = null;
            }

            //Support Ascoo to Char macro support.
            if (strArrayToReturn != null && strArrayToReturn.Length > 1)
            {
                // Only token 1 is scanned for character-code macros matched by m_asciiRegex. The
                // k_asciiMacroStart and k_asciiMacroEnd delimiters are stripped and the remainder
                // is parsed as an int.
                MatchCollection mc = m_asciiRegex.Matches(strArrayToReturn[1]);
                var dictionary = new Dictionary<string, char>();

                foreach (Match match in mc)
                {
                    int code;
                    // Each distinct macro text is collected once, so a repeated macro is parsed
                    // once and replaced everywhere by a single Replace call.
                    if (!dictionary.ContainsKey(match.Value))
                    {
                        if (int.TryParse(match.Value.Replace(k_asciiMacroStart, "").Replace(k_asciiMacroEnd, ""), out code))
                        {
                            // Codes of 128 and above are not added and stay as literal text, as
                            // does macro text that does not parse as an int.
                            if (code < 128)
                                dictionary.Add(match.Value, (char)code);
                        }
                    }
                }

                foreach (var data in dictionary)
                {
                    // Replacement starts only after every match is collected, so an inserted
                    // character cannot shift or create matches during the scan.
                    strArrayToReturn[1] = strArrayToReturn[1].Replace(data.Key, data.Value.ToString());
                }
            }

            return strArrayToReturn;
        }

        /// <summary>
        /// Enable data log.
        /// </summary>
        /// <param name="logManager">Data log manager</param>
        /// <param name="dataLog">Registration name</param>
        /// <param name="statusChName">Status RDB channel name</param>
        /// <returns>Mail slot state</returns>
        public MailSlotStatusEnum EnableDataLog(TcNgiDataLogManager logManager, string dataLog, string statusChName)
        {
            // The lock is taken before the try, so the finally that releases it runs only once the
            // lock is held. Calls from other threads wait here until the current call finishes.
            Monitor.Enter(m_dataLogAccessLockObj);

            // Busy is the starting state, and it is what gets written to the status channel before
            // waiting.
            var rcMailSlot = MailSlotStatusEnum.Busy;

            try
            {
                double stat = 0;

                // check status channel name

                if ((string.IsNullOrEmpty(statusChName) == false) &&
                    (RDBAccess.Get(statusChName, ref stat) != 0))
                {
                    // there was no channel.
                    m_log?.LogMessage(LogLevel.Warning, $"Doesn't exist staus channel: {statusChName}", false);
                    // A nonzero result from RDBAccess.Get is taken to mean the channel does not
                    // exist. Like every exit, this return still runs the finally, which writes the
                    // current rcMailSlot to the channel and releases the lock.
                    return MailSlotStatusEnum.Error;
                }

                // check ADXPRTS state

                if ((m_bRemoteConnected == false) || (m_bRunEvent == false))
                {
                    // driver is not active
                    m_log?.LogMessage(LogLevel.Error, Resources.WARN_INVALID_NOTARGET, false);

                    // write mailslot StateID to status channel.

                    if (string.IsNullOrEmpty(statusChName) == false)
                    {
                        // Without a connected, running target, Error is written at once, and the
                        // finally writes it again on return.
                        RDBAccess.Set(statusChName, (double)MailSlotStatusEnum.Error);
                    }

                    rcMailSlot = MailSlotStatusEnum.Error;
                    return rcMailSlot;
                }

                // write mail slot statement to status channel
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // Busy is written first and then waited on, so the process on the other side
                    // can answer by changing the channel. The helper's result replaces Busy, and
                    // with no status channel the step is skipped and rcMailSlot stays Busy, which
                    // still passes the next check.
                    RDBAccess.Set(statusChName, (double)rcMailSlot);

                    // wait for RTProcess to change status channel

                    rcMailSlot = MainThreadHelper.WaitStatusChange(statusChName, 1.0, k_directTimeout);
                }

                // Every state other than Error goes on to the data-log checks.
                if (rcMailSlot != MailSlotStatusEnum.Error)
                {
                    //get the TargetInfo
                    var targetInfo = logManager.TargetInfoList[0];

                    //target exists
                    if (targetInfo != null)
                    {
                        //Get the setting of registration name
                        var curConfig = logManager.GetConfig(targetInfo, dataLog);

                        if (curConfig != null)
                        {
                            // Waiting is already enabled and counts as OK without registering
                            // again. Disable is registered now and succeeds when RegisterDataLog
                            // returns zero or more, while Error and all other states fail.
                            switch (curConfig.Status)
                            {
                                case LogStatus.Waiting:
                                    rcMailSlot = MailSlotStatusEnum.OK;
                                    break;
                                case LogStatus.Disable:
                                    if (logManager.RegisterDataLog(targetInfo, curConfig) > -1)
                                    {
                                        rcMailSlot = MailSlotStatusEnum.OK;
                                    }
                                    else
                                    {
                                        m_log?.LogMessage(LogLevel.Error, String.Format(Resources.ERROR_DATALOG_REGISTER, dataLog), false);
                                        rcMailSlot = MailSlotStatusEnum.Error;
                                    }
                                    break;

                                case LogStatus.Error:
                                    m_log?.LogMessage(LogLevel.Error, String.Format(Resources.ERROR_DATALOG_REGISTER, dataLog), false);
                                    rcMailSlot = MailSlotStatusEnum.Error;
                                    break;
                                default:
                                    // Any status outside Waiting, Disable and Error is reported as
                                    // the log already collecting data.
                                    m_log?.LogMessage(LogLevel.Error, $"Invalid Operation: {dataLog} is logging data.", false);
                                    rcMailSlot = MailSlotStatusEnum.Error;
                                    break;
                            }
                        }
                        else
                        {
                            // GetConfig returning null means there is no setting for the given
                            // registration name.
                            rcMailSlot = MailSlotStatusEnum.Error;
                            m_log?.LogMessage(LogLevel.Error, Resources.WARN_INVALID_DATALOGCONFIG, false);
                        }
                    }
                    else
                    {
                        rcMailSlot = MailSlotStatusEnum.Error;
                        m_log?.LogMessage(LogLevel.Error, Resources.ERROR_INVALID_OPERATION, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes Error, logged with both its message and its stack trace.
                m_log?.LogMessage(LogLevel.Error, String.Format(Resources.Msg_ExceptionFormat, ex.Message, ex.StackTrace), false);
                rcMailSlot = MailSlotStatusEnum.Error;
            }
            finally
            {
                // write mail slot statement to status channel
                if (string.IsNullOrEmpty(statusChName) == false)
                {
                    // The final rcMailSlot is written on every exit path, early returns and
                    // exceptions included, before the lock is released.
                    RDBAccess.Set(statusChName, (double)rcMailSlot);
                }

                Monitor.Exit(m_dataLogAccessLockObj);
            }
            // The caller receives the same value that was last written to the status channel.
            return rcMailSlot;
        }
    }
}

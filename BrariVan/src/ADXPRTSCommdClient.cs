/*
 * Runs a blocking TCP client that sends fixed-layout binary command packets to a command daemon
 * and waits for an acknowledgement after each one. Each public command method picks a command ID
 * and hands off to a private builder for that packet shape. The builder fills a sequentially
 * laid-out struct and tags the ID with the client bit and the optional debug bit. It then stores
 * that ID in m_lastTxCmd, marshals the struct to bytes, writes them with SendMessage and returns
 * ReceiveMessage's verdict on the reply. OpenSocket must succeed before any command, and
 * CloseSocket resets the shared TcpClient/NetworkStream pair so the connection can be reopened.
 * Only one command can be outstanding at a time, because m_lastTxCmd holds a single expected ID.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Threading;
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using System.Diagnostics;
using TorveVia.Interface.Enum.MAPort;

namespace BrariVan
{
    /// <summary>
    /// Every command path is synchronous. The caller blocks through the send and the
    /// acknowledgement poll, which can last up to k_ackTimeOut milliseconds.
    /// </summary>
    internal class ADXPRTSCommdClient
    {
        #region --- Define constants ---
        public const string k_mapFileExtention = ".map";
        /// <summary>
        /// Default daemon port; the connect methods here take the port as an argument and do not
        /// read this constant themselves.
        /// </summary>
        public const int k_portNumADXPRTSCommd = 21936;
        /// <summary>
        /// Remote directory prefix for mapping files. ApplyMappingCmd keeps only the local file
        /// name and places it under this path.
        /// </summary>
        public const string k_mappingTempPath = "/home/and/tmp/";
        #endregion
        #region --- member ---
        private TcpClient m_objClient;
        private NetworkStream m_objClientNetStream;
        private AutoResetEvent evRxThread;
        private bool bIsRxThreadRunning=false;
        private byte[] bTxMassage;
        /// <summary>
        /// Full command ID of the packet most recently sent, including the client and debug bits.
        /// ReceiveMessage accepts an acknowledgement only if its echoed ID equals this value, and
        /// clears it to 0 on success.
        /// </summary>
        private uint m_lastTxCmd;
        private ILog m_log;
        /// <summary>
        /// Either 0 or k_cmd_Debug. It is ORed into every outgoing command ID, so debug mode sets
        /// the top bit of the ID on the wire.
        /// </summary>
        private uint m_debugCmd = 0U;


        /// <summary>
        /// Used both as the connect timeout in OpenSocket and as the acknowledgement polling window
        /// in ReceiveMessage, in milliseconds.
        /// </summary>
        private const int k_ackTimeOut = 5000;
        /// <summary>
        /// ORed into every command ID. For example, k_cmd_SetSamplingInterval 0x08 becomes
        /// 0x00020008, or 0x80020008 when debug mode is on.
        /// </summary>
        private const uint k_clientID = 0x20000;
        #region Command ID
        private const uint k_cmd_RDBAccess = 0x00000001;
        private const uint k_cmd_ApplyVxinDiveMode = 0x00000002;
        private const uint k_cmd_SignalMapping = 0x00000003;
        private const uint k_cmd_ParamMapping = 0x00000004;
        private const uint k_cmd_SysParamMapping = 0x00000005;
        private const uint k_cmd_ApplyHiSpeedVxinDriveMode = 0x00000006;
        private const uint k_cmd_SetStartEventType = 0x00000007;
        private const uint k_cmd_SetSamplingInterval = 0x00000008;
        private const uint k_cmd_SetTimerInterval = 0x00000009;
        private const uint k_cmd_SetDecimationCount = 0x0000000a;
        private const uint k_cmd_SetWatchdog = 0x0000000b;
        private const uint k_cmd_SetDriverStatus = 0x0000000c;
        private const uint k_cmd_GetSignal = 0x0000000d;
        private const uint k_cmd_GetParam = 0x0000000e;
        private const uint k_cmd_SetParam = 0x0000000F;
        private const uint k_cmd_Terminate = 0x00000010;
        private const uint k_cmd_SetOverrunErrProcType = 0x00000011;
        private const uint k_cmd_SetBufferOverrunErrType = 0x00000012;
        #endregion
        /// <summary>
        /// Top bit of the 32-bit command ID; no command number in this table uses it, so ORing it
        /// in never collides with a command number.
        /// </summary>
        private const uint k_cmd_Debug = 0x80000000;
        #endregion
        /// <summary>
        /// Sent as a uint in the status field of the watchdog and status-channel packets, so Stop
        /// goes out as 0 and Run as 1.
        /// </summary>
        public enum ChannelStatusEnum
        {
            Stop = 0,
            Run = 1
        }

        public enum FileTypeEnum
        { 
            All = 0,
            Signals = 1,
            Parameters = 2,
            SystemParameters = 3
        }
        #region --- Structures ---
        #region Request Ack packet structure
        /// <summary>
        /// Reply layout, two 4-byte fields giving 8 marshalled bytes. ReceiveMessage treats a
        /// negative lStatus as a rejected command.
        /// </summary>
        private struct stACKPacket
        {
            public uint ulCmdID;
            public Int32 lStatus;
            /// <summary>
            /// The argument is ignored; this constructor just zeroes both fields.
            /// </summary>
            public stACKPacket(uint a)
            {
                ulCmdID = 0;
                lStatus = 0;
            }
        }
        #endregion
        #region Command structure

        /// <summary>
        /// Wire layout is command ID, total packet size, then one 32-bit value: 12 bytes in all.
        /// </summary>
        private struct stUIntTypeCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public uint ulValue;

            public stUIntTypeCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                ulValue = 0;
            }
        }

        /// <summary>
        /// With default sequential layout, the double is aligned to 8 bytes right after the two
        /// uints, giving a 16-byte packet.
        /// </summary>
        private struct stDoubleTypeCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public double dValue;

            public stDoubleTypeCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                dValue = 0;
            }
        }

        /// <summary>
        /// Carries the active flag as 0 or 1, the drive-mode enum value and the skip count, each as
        /// a uint after the common ID/size header.
        /// </summary>
        private struct stVxinDriveModeCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public uint ulActive;
            public uint ulMode;
            public uint ulSkipCount;

            stVxinDriveModeCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                ulActive = 0;
                ulMode = 0;
                ulSkipCount = 0;
            }
        }

        /// <summary>
        /// The file name is marshalled as a fixed 256-element inline array, so the packet size does
        /// not depend on the path length. The checksum follows the name on the wire.
        /// </summary>
        private struct stMappingCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cFileName;
            public uint ulCheckSum;

            public stMappingCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                cFileName = new char[256];
                ulCheckSum = 0;
            }
        }

        /// <summary>
        /// Wire order is status before frequency, even though the calling method takes frequency
        /// first. The builder assigns fields by name, so only this declaration order decides the
        /// byte layout.
        /// </summary>
        private struct stSetWDTChannelCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public uint ulStatus;
            public uint ulFrequency;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cWDTChannelName;

            public stSetWDTChannelCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                ulFrequency = 0;
                ulStatus = 0;
                cWDTChannelName = new char[256];
            }
        }

        /// <summary>
        /// Two fixed 256-element name buffers follow the header, one for the driver-status channel
        /// and one for the execution-status channel.
        /// </summary>
        private struct stSetStatusChNameCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public uint ulStatus;
            public uint ulFrequency;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cDrStatusChannelName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cExecStatusChannelName;

            public stSetStatusChNameCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                ulFrequency = 0;
                ulStatus = 0;
                cDrStatusChannelName = new char[256];
                cExecStatusChannelName = new char[256];
            }
        }

        /// <summary>
        /// Used for both GetSignal and GetParam; only the command ID differs between the two.
        /// </summary>
        private struct stGetSignalParamCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public uint ulIndex;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cValChName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cStatusChName;

            public stGetSignalParamCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                ulIndex = 0;
                cValChName = new char[256];
                cStatusChName = new char[256];
            }
        }
        /// <summary>
        /// Pack = 4 places dValue at offset 12, directly after the three uints. With default
        /// packing it would be aligned to offset 16, with 4 padding bytes, which would change the
        /// layout the receiver sees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct stSetParamCmd
        {
            public uint ulCmdID;
            public uint ulSize;
            public uint ulIndex;
            public double dValue;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] cStatusChName;

            public stSetParamCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
                ulIndex = 0;
                dValue = 0;
                cStatusChName = new char[256];
            }
        }

        /// <summary>
        /// Header-only packet: just the command ID and the 8-byte size.
        /// </summary>
        private struct stNullTypeCmd
        {
            public uint ulCmdID;
            public uint ulSize;

            public stNullTypeCmd(uint a)
            {
                ulCmdID = 0;
                ulSize = 0;
            }
        }
        #endregion
        #endregion
        #region --- Construntor/Destructor ---
        /// <summary>
        /// The debug flag is fixed for the lifetime of the instance, because m_debugCmd is only set
        /// here.
        /// </summary>
        public ADXPRTSCommdClient(ILog log, bool debug)
        {
            m_log = log;
            evRxThread = new AutoResetEvent(false);
            if (debug)
            {
                m_debugCmd = k_cmd_Debug;
            }
        }
        ~ADXPRTSCommdClient()
        {
            m_log = null;
        }
        #endregion
        #region --- public method ---
        /// <summary>
        /// Probes the endpoint with throwaway connections, up to 30 attempts. It retries
        /// immediately on refused or timed-out connects, and gives up at once on any other error.
        /// </summary>
        public bool CheckSocketExistence(string ipAddress, int portNum)
        {
            TcpClient objClient = null;
            
            var startTime = 0;
            var timeout = 30;
            // startTime counts attempts, not time. Each pass increments it before connecting, so
            // the loop runs at most 30 connect attempts with no pause between them.
            while (startTime < timeout)
            {
                try
                {
                    startTime++;
                    objClient = new TcpClient(ipAddress, portNum);
                    break;
                }
                catch (SocketException netEx)
                {
                    // Only these two socket errors are treated as "daemon not up yet" and retried;
                    // every other socket error returns false at once.
                    if (netEx.ErrorCode == 10061) // Socket connection error 10061 (Connection refused), connection is refused by target
                    {
                        continue;
                    }
                    else if (netEx.ErrorCode == 10060) // Socket connection error 10060 (Connection timeout), via the specified lifetime of the ADXPRTSCommd
                    {
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    // Runs on the successful break as well, so the probe connection is closed
                    // straight away; this method never keeps a connection open.
                    objClient?.Close();
                }
            }

            // Reached with startTime at 30 only when the loop exhausted its attempts without a
            // break, which counts as failure.
            if (startTime >= timeout)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Opens the connection that every command method uses. It returns false and leaves both
        /// fields null when the connect fails.
        /// </summary>
        public bool OpenSocket(string ipAddress, int portNum)
        {
            // If a connection already exists, this call only tears it down and reports false; a
            // second OpenSocket call is needed to actually connect.
            if (m_objClientNetStream != null || m_objClient != null)
            {
                CloseSocket();
                return false;
            }
            try
            {
                m_objClient = new TcpClient();
                // Waits at most k_ackTimeOut ms for the async connect. A timeout is turned into a
                // socket error 10060 so it takes the same logging path as a failed connect.
                if (!m_objClient.ConnectAsync(ipAddress, portNum).Wait(k_ackTimeOut))
                {
                    // check timeout
                    throw new SocketException(10060);
                }
                m_objClientNetStream = m_objClient.GetStream();
            }
            catch (Exception ex)
            {
                // Releases the half-built client on failure. The stream is never assigned on this
                // path because GetStream comes after the connect.
                m_objClient?.Close();
                m_log?.LogMessage(LogLevel.Error, string.Format("Fail to connect socket({0}:{1}.{2})", ipAddress, portNum, ex.Message), false);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Closes the stream before the client and nulls both. This makes repeated calls harmless
        /// and lets OpenSocket's "already open" check pass next time.
        /// </summary>
        public bool CloseSocket()
        {
            if (m_objClientNetStream != null)
            {
                m_objClientNetStream.Close();
                m_objClientNetStream = null;
            }
            if (m_objClient != null)
            {
                m_objClient.Close();
                m_objClient = null;
            }
            return true;
        }
        /// <summary>
        /// RDB access is toggled through a single command ID, with value 1 to connect and 0 to
        /// disconnect.
        /// </summary>
        public bool ConnectRDB()
        {
            return SetUIntCmd(k_cmd_RDBAccess, 1);
        }
        public bool DisconnectRDB()
        {
            return SetUIntCmd(k_cmd_RDBAccess, 0);
        }
        /// <summary>
        /// Scan-rate and high-speed modes share one packet layout and differ only in command ID.
        /// </summary>
        public bool ApplyScanRateVxinDriveMode(bool active, Configuration.VxinDriveModeEnum driveMode, int skipCount)
        {
            return ApplyVxinDriveModeCmd(k_cmd_ApplyVxinDiveMode, active, driveMode, skipCount);
        }
        public bool ApplyHighSpeedVxinDriveMode(bool active, Configuration.VxinDriveModeEnum driveMode, int skipCount)
        {
            return ApplyVxinDriveModeCmd(k_cmd_ApplyHiSpeedVxinDriveMode, active, driveMode, skipCount);
        }
        /// <summary>
        /// All three mapping commands send the file name under k_mappingTempPath plus a checksum
        /// computed from the local file at filePath.
        /// </summary>
        public bool ApplyMappingSignal(string filePath)
        {
            return ApplyMappingCmd(k_cmd_SignalMapping, filePath);
        }
        public bool ApplyMappingParam(string filePath)
        {
            return ApplyMappingCmd(k_cmd_ParamMapping, filePath);
        }
        public bool ApplyMappingSystemParam(string filePath)
        {
            return ApplyMappingCmd(k_cmd_SysParamMapping, filePath);
        }
        /// <summary>
        /// Convert.ToUInt32 runs here, outside the builder's try block. A value that does not fit
        /// in a uint therefore throws to the caller instead of returning false.
        /// </summary>
        public bool SetStartEventType(StepStartEventTypeEnum startEventType)
        {
            return SetUIntCmd(k_cmd_SetStartEventType, Convert.ToUInt32(startEventType));
        }
        public bool SetSamplingInterval(double interval)
        {
            return SetDoubleCmd(k_cmd_SetSamplingInterval, interval);
        }
        public bool SetTimerInterval(double interval)
        {
            return SetDoubleCmd(k_cmd_SetTimerInterval, interval);
        }
        /// <summary>
        /// A negative count or one above uint.MaxValue throws OverflowException from this line,
        /// before any packet is built.
        /// </summary>
        public bool SetDecimationCount(long count)
        {
            return SetUIntCmd(k_cmd_SetDecimationCount, Convert.ToUInt32(count));
        }
        public bool SetOverrunErrorProcType(ErrorProcessTypeEnum procType)
        {
            return SetUIntCmd(k_cmd_SetOverrunErrProcType, Convert.ToUInt32(procType));
        }
        public bool SetBufferOverrunErrorProcType(ErrorProcessTypeEnum procType)
        {
            return SetUIntCmd(k_cmd_SetBufferOverrunErrType, Convert.ToUInt32(procType));
        }
        /// <summary>
        /// Frequency and status are converted inside the builder's try, so a negative frequency is
        /// logged and returns false.
        /// </summary>
        public bool SetWatchDogChannel(int frequency, ChannelStatusEnum status, string channelName)
        {
            return SetWDTChannelNameCmd(k_cmd_SetWatchdog, frequency, status, channelName);
        }
        /// <summary>
        /// Neither name may be null: ToCharArray on null throws inside the builder and the command
        /// returns false.
        /// </summary>
        public bool SetStatusChannel(int frequency, ChannelStatusEnum status, string drvStatusChName, string execStatusChName)
        {
            return SetStatusChannelNameCmd(k_cmd_SetDriverStatus, frequency, status, drvStatusChName, execStatusChName);
        }
        public bool GetSignal(int index, string valueChName, string statusChName)
        {
            return GetSignalParamCmd(k_cmd_GetSignal, index, valueChName, statusChName);
        }
        public bool GetParam(int index, string valueChName, string statusChName)
        {
            return GetSignalParamCmd(k_cmd_GetParam, index, valueChName, statusChName);
        }
        /// <summary>
        /// Unlike the other name-carrying commands, a null status channel name is accepted here and
        /// sent as an empty, all-zero buffer.
        /// </summary>
        public bool SetParam(int index, double dValue, string statusChName)
        {
            return SetParamCmd(k_cmd_SetParam, index, dValue, statusChName);
        }
        /// <summary>
        /// Sends the header-only terminate packet and waits for its acknowledgement like any other
        /// command.
        /// </summary>
        public bool Terminate()
        {
            stNullTypeCmd objCmd = new stNullTypeCmd();
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                // Adding instead of ORing gives the same ID here, because the client bit and the
                // command number share no bits: 0x20000 + 0x10 = 0x20010.
                objCmd.ulCmdID = (k_clientID + k_cmd_Terminate) | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
            }
            catch(Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            Marshal.StructureToPtr(objCmd, txPacketPointer, false);
            Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            Marshal.FreeHGlobal(txPacketPointer);
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }

            return ReceiveMessage();
        }
        #endregion
        #region --- private method ---
        /// <summary>
        /// Template shared by the builders: fill the struct, record the ID, marshal it through
        /// unmanaged memory into a byte array, send it, then wait for the matching acknowledgement.
        /// </summary>
        private bool SetUIntCmd(uint cmdID, uint value)
        {
            stUIntTypeCmd objCmd = new stUIntTypeCmd();
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                // The ID recorded next is exactly the value placed on the wire, so ReceiveMessage
                // compares against the full tagged ID.
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                // ulSize is the full marshalled packet length, header included; for this struct
                // that is 12.
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                objCmd.ulValue = value;
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            Marshal.StructureToPtr(objCmd, txPacketPointer, false);
            Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            Marshal.FreeHGlobal(txPacketPointer);
            #endregion

            // A failed write skips the acknowledgement wait entirely. m_lastTxCmd still holds this
            // command's ID until the next command overwrites it.
            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }

            // The command's result is the acknowledgement verdict, not just a successful write.
            return ReceiveMessage();
        }
        /// <summary>
        /// Same flow as SetUIntCmd with a double payload; the sampling and timer intervals are sent
        /// as raw 8-byte doubles.
        /// </summary>
        private bool SetDoubleCmd(uint cmdID, double value)
        {
            stDoubleTypeCmd objCmd = new stDoubleTypeCmd();
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];

            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                objCmd.dValue = value;
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Error while send command {0}:", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            Marshal.StructureToPtr(objCmd, txPacketPointer, false);
            Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            Marshal.FreeHGlobal(txPacketPointer);
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }

            return ReceiveMessage();

        }
        /// <summary>
        /// A negative skipCount makes Convert.ToUInt32 throw inside the try, so the command is
        /// logged and returns false without sending.
        /// </summary>
        private bool ApplyVxinDriveModeCmd(uint cmdID, bool active, Configuration.VxinDriveModeEnum driveMode, int skipCount)
        {
            stVxinDriveModeCmd objCmd = new stVxinDriveModeCmd();
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                // Convert.ToUInt32 on a bool gives 1 for true and 0 for false.
                objCmd.ulActive = Convert.ToUInt32(active);
                objCmd.ulMode = Convert.ToUInt32(driveMode);
                objCmd.ulSkipCount = Convert.ToUInt32(skipCount);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Error while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            Marshal.StructureToPtr(objCmd, txPacketPointer, false);
            Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            Marshal.FreeHGlobal(txPacketPointer);
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }

            return ReceiveMessage();
        }
        /// <summary>
        /// Builds the mapping packet in two phases. The struct is filled first, including the
        /// checksum of the local file, and unmanaged memory is allocated only afterwards.
        /// </summary>
        private bool ApplyMappingCmd(uint cmdID, string filePath)
        {
            // The (0) overload allocates the 256-element cFileName array. The parameterless form
            // would leave it null, and the CopyTo below would throw.
            stMappingCmd objCmd = new stMappingCmd(0);
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer;
            byte[] btxPacket;
            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                // Only the file name survives: "maps/a.map" becomes "/home/and/tmp/a.map". The
                // directory part of filePath is never sent.
                string srFilePath = k_mappingTempPath + Path.GetFileName(filePath);
                // Unused trailing elements stay zero from the constructor. A name longer than 256
                // characters makes CopyTo throw, which is caught and returns false.
                srFilePath.ToCharArray().CopyTo(objCmd.cFileName, 0);
                UInt32 ulCheckSum = 0;
                // A local file that cannot be opened or read aborts the command before anything is
                // sent.
                if (CalcDataFileChecksum(filePath, out ulCheckSum))
                {
                    objCmd.ulCheckSum = ulCheckSum;
                }
                else
                {
                    // Fail to get the checksum
                    return false;
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            // Allocation happens only here, after the struct is complete, so the early returns
            // above allocate no unmanaged memory. The finally below frees the buffer on both the
            // success and failure paths.
            iMarshalSize = Marshal.SizeOf(objCmd);
            txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            btxPacket = new byte[iMarshalSize];
            try
            {
                Marshal.StructureToPtr(objCmd, txPacketPointer, false);
                Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail to make command:{0}", ex), false);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(txPacketPointer);
            }
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }

            return ReceiveMessage();

        }
        /// <summary>
        /// The watchdog channel name goes into a fixed 256-element buffer. A null name throws in
        /// ToCharArray and returns false.
        /// </summary>
        private bool SetWDTChannelNameCmd(uint cmdID, Int32 frequency, ChannelStatusEnum status, string wdtChName)
        {
            stSetWDTChannelCmd objCmd = new stSetWDTChannelCmd(0);
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                objCmd.ulFrequency = Convert.ToUInt32(frequency);
                objCmd.ulStatus = Convert.ToUInt32(status);
                // Names are copied from index 0, and the zeroed tail of the buffer follows the
                // last character.
                wdtChName.ToCharArray().CopyTo(objCmd.cWDTChannelName, 0);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Error while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            try
            {
                Marshal.StructureToPtr(objCmd, txPacketPointer, false);
                Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail to make command:", ex), false);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(txPacketPointer);
            }
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }
            return ReceiveMessage();

        }
        /// <summary>
        /// Fills both name buffers independently, so either name may be up to 256 characters.
        /// </summary>
        private bool SetStatusChannelNameCmd(uint cmdID, Int32 frequency, ChannelStatusEnum status, string drvStatusChannelName, string execStatusChannelName)
        {
            stSetStatusChNameCmd objCmd = new stSetStatusChNameCmd(0);
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                objCmd.ulFrequency = Convert.ToUInt32(frequency);
                objCmd.ulStatus = Convert.ToUInt32(status);
                drvStatusChannelName.ToCharArray().CopyTo(objCmd.cDrStatusChannelName, 0);
                execStatusChannelName.ToCharArray().CopyTo(objCmd.cExecStatusChannelName, 0);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Error while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            try
            {
                Marshal.StructureToPtr(objCmd, txPacketPointer, false);
                Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail to make command:", ex), false);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(txPacketPointer);
            }
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }
            return ReceiveMessage();

        }
        /// <summary>
        /// Serves both signal and parameter reads; the index and the two channel names are sent,
        /// and the result is only the acknowledgement verdict.
        /// </summary>
        private bool GetSignalParamCmd(uint cmdID, Int32 index, string valueChName, string statusChName)
        {
            stGetSignalParamCmd objCmd = new stGetSignalParamCmd(0);
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                objCmd.ulIndex = Convert.ToUInt32(index);
                valueChName.ToCharArray().CopyTo(objCmd.cValChName, 0);
                statusChName.ToCharArray().CopyTo(objCmd.cStatusChName, 0);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Error while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            try
            {
                Marshal.StructureToPtr(objCmd, txPacketPointer, false);
                Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail to make command:", ex), false);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(txPacketPointer);
            }
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }
            return ReceiveMessage();
        }
        /// <summary>
        /// The value travels as a double at offset 12 because of the Pack = 4 layout of
        /// stSetParamCmd.
        /// </summary>
        private bool SetParamCmd(uint cmdID, Int32 index, double dValue,string statusChName)
        {
            stSetParamCmd objCmd = new stSetParamCmd(0);
            int iMarshalSize = Marshal.SizeOf(objCmd);
            IntPtr txPacketPointer = Marshal.AllocHGlobal(iMarshalSize);
            byte[] btxPacket = new byte[iMarshalSize];
            #region Store command info to structure
            try
            {
                objCmd.ulCmdID = cmdID | k_clientID | m_debugCmd;
                m_lastTxCmd = objCmd.ulCmdID;
                objCmd.ulSize = Convert.ToUInt32(iMarshalSize);
                objCmd.ulIndex = Convert.ToUInt32(index);
                objCmd.dValue = dValue;
                // Substituting an empty string lets a null status channel name produce an all-zero
                // name field instead of an exception.
                if (statusChName == null)
                    statusChName = string.Empty;
                statusChName.ToCharArray().CopyTo(objCmd.cStatusChName, 0);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Error while send command {0}:{1}", objCmd.ulCmdID, ex), false);
                return false;
            }
            #endregion
            #region Copy command info structure to byte array
            try
            {
                Marshal.StructureToPtr(objCmd, txPacketPointer, false);
                Marshal.Copy(txPacketPointer, btxPacket, 0, iMarshalSize);
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Info, string.Format("Fail to make command:", ex), false);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(txPacketPointer);
            }
            #endregion

            if (!SendMessage(btxPacket, btxPacket.GetLength(0)))
            {
                // fail to send command
                return false;
            }
            return ReceiveMessage();
        }
        /// <summary>
        /// Sums the file as 32-bit words in host byte order, padding the last partial word with
        /// zero bytes. The sum wraps modulo 2^32 because arithmetic is unchecked by default.
        /// </summary>
        private bool CalcDataFileChecksum(string insDataFilePath, out uint inulCheckSum)
        {

            try
            {
                using (FileStream objFileStream = new FileStream(insDataFilePath, FileMode.Open, FileAccess.Read))
                {
                    // Rounds the buffer length up to a multiple of 4, for example 5 bytes to 8 and
                    // 8 bytes to 8. The padding bytes stay zero, so they add nothing to the last
                    // word.
                    byte[] ucDataArrayChecksumCal = new byte[((int)objFileStream.Length)%4 > 0 ? (int)objFileStream.Length + 4 - ((int)objFileStream.Length)%4 : ((int)objFileStream.Length)];
                    objFileStream.Read(ucDataArrayChecksumCal, 0, ucDataArrayChecksumCal.Length);
                    inulCheckSum = 0;
                    for (int ilLoop = 0; ilLoop < ucDataArrayChecksumCal.Length; ilLoop+=4)
                    {
                        // Example on a little-endian host: the bytes 01 00 00 00 02 are padded to
                        // two words, 1 and 2, giving a checksum of 3.
                        inulCheckSum += BitConverter.ToUInt32(ucDataArrayChecksumCal, ilLoop);
                    }
                }
            }
            catch (Exception ex)
            {
                m_log?.LogMessage(LogLevel.Error, string.Format("Fail to calculate checksum:{0}", ex), false);
                inulCheckSum = 0;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the packet only while the client reports itself connected. A missing connection
        /// or any write exception gives false, and nothing is thrown.
        /// </summary>
        private bool SendMessage(byte[] inbTxMessage, int inlLength)
        {
            try
            {
                bTxMassage = new byte[inlLength];
                Array.Copy(inbTxMessage, bTxMassage, inlLength);
                // TcpClient.Connected reflects the state at the last socket operation, so a peer
                // that has already dropped may only show up as a write exception caught below.
                if (m_objClient != null && m_objClientNetStream != null && m_objClient.Connected)
                {
                    m_objClientNetStream.Write(inbTxMessage, 0, inlLength);
                }
                else
                {
                    return false;
                }
            }
            catch 
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Polls for one 8-byte acknowledgement for up to k_ackTimeOut ms. It succeeds only if the
        /// reply echoes m_lastTxCmd with a non-negative status.
        /// </summary>
        private bool ReceiveMessage()
        {
            bool isSuccess = false;
            int iRxLength;
            stACKPacket objACK = new stACKPacket(0);
            if (m_objClient != null && m_objClientNetStream != null && m_objClient.Connected)
            {
                try
                {
                    Stopwatch wsw = new Stopwatch();
                    wsw.Start();
                    // The loop checks for data about every 500 ms, near 0, 500, … 4500 ms, so a
                    // reply is noticed up to half a second after it arrives.
                    while (wsw.ElapsedMilliseconds < k_ackTimeOut)
                    {
                        if (m_objClient.Available > 0)
                        {
                            // Reads whatever is buffered at that moment in one call, so the read
                            // length equals the number of bytes that had arrived.
                            byte[] bRxMessage = new byte[m_objClient.Available];
                            iRxLength = m_objClientNetStream.Read(bRxMessage, 0, bRxMessage.GetLength(0));
                            // An acknowledgement split across two reads, for example 4 bytes then
                            // 4, fails this check on the first part and ends the wait with false.
                            if (Marshal.SizeOf(objACK) != iRxLength) // Ack size is worng
                            {
                                m_log?.LogMessage(LogLevel.Info, string.Format("Ack socket size is worng. ACK={0} RxPacket={1}", Marshal.SizeOf(objACK), iRxLength), false);
                                break;
                            }

                            IntPtr ackPtr = Marshal.AllocHGlobal(iRxLength);
                            Marshal.Copy(bRxMessage, 0, ackPtr, iRxLength);
                            objACK = (stACKPacket)Marshal.PtrToStructure(ackPtr, typeof(stACKPacket));
                            Marshal.FreeHGlobal(ackPtr);

                            m_log?.LogMessage(LogLevel.Info, string.Format("ACK:ID=0x{0} ,Status={1}", objACK.ulCmdID.ToString("X8"), objACK.lStatus), false);
                            // Example with debug off after SetSamplingInterval: a reply
                            // {0x00020008, 0} passes. A reply {0x00020008, -1} or one echoing a
                            // different ID ends the wait with false.
                            if (objACK.lStatus <= -1 || objACK.ulCmdID != m_lastTxCmd)
                            {
                                break;
                            }
                            isSuccess = true;
                            // Clearing the expected ID means a repeated acknowledgement can no
                            // longer match, until the next command records a new ID.
                            m_lastTxCmd = 0;
                            break;
                        }
                        // No data yet: sleep and poll again until the stopwatch passes the
                        // timeout, which then falls through with isSuccess still false.
                        Thread.Sleep(500);
                    }
                    wsw.Stop();

                }
                catch (Exception ex)
                {
                    m_log?.LogMessage(LogLevel.Debug, string.Format("Ack socket is refused ", ex), false);
                }
            }
            else
            {
                m_log?.LogMessage(LogLevel.Debug, "Socket is not connected.", false);
            }

            return isSuccess;
        }
        private void RxThread()
        {
            byte[] bRxMessage = new byte[1024];
            int iRxLength;
            stACKPacket objACK = new stACKPacket(0);
            while (bIsRxThreadRunning)
            {
                evRxThread.WaitOne();
                if (!bIsRxThreadRunning)
                {
                    break;
                }
                if (m_objClient != null && m_objClientNetStream != null && m_objClient.Connected)
                {
                    try
                    {
                        m_objClientNetStream.ReadTimeout = 1000;
                        iRxLength = m_objClientNetStream.Read(bRxMessage, 0, bRxMessage.GetLength(0));
                        if (iRxLength <= 0)
                        {
                            // fail to receive ack mesasage
                            m_log?.LogMessage(LogLevel.Debug, string.Format("Ack socket is refused ", iRxLength), false);
                            continue;
                        }
                        if (Marshal.SizeOf(objACK) != iRxLength) // Ack size is worng
                        {
                            // fail to receive ack mesasage
                            m_log?.LogMessage(LogLevel.Debug, string.Format("Ack socket size is worng. ACK={0} RxPacket={1}", Marshal.SizeOf(objACK), iRxLength), false);
                            continue;
                        }

                        IntPtr ackPtr = Marshal.AllocHGlobal(iRxLength);
                        Marshal.Copy(bRxMessage, 0, ackPtr, iRxLength);
                        objACK = (stACKPacket)Marshal.PtrToStructure(ackPtr, typeof(stACKPacket));
                        Marshal.FreeHGlobal(ackPtr);

                        m_log?.LogMessage(LogLevel.Debug, string.Format("ACK:ID=0x{0} ,Status={1}", objACK.ulCmdID.ToString("X8"), objACK.lStatus), false);
                    }
                    catch (Exception ex)
                    {
                        m_log?.LogMessage(LogLevel.Debug, string.Format("Ack socket is refused ", ex.Message), false);
                        continue;
                    }
                }
                else
                {

                    m_log?.LogMessage(LogLevel.Debug, "Socket is not connected.", false);
                }
            }
        }
        #endregion
    }

}

/*
 * Parses a binary CANdb configuration file into two parallel CANdbCfg trees, one for transmit and
 * one for receive. Read loads the whole file into memory and stores the format version in a static
 * field. It then walks devices, channels, messages or ARXML frames, PDUs and signals in the order
 * they are stored. Each helper advances a shared byte offset passed by ref, so the next helper
 * starts where the previous one stopped. A second ref counter, prmOffset, grows by a fixed amount
 * per message or PDU and per normal signal, and its value at each entry becomes that entry's
 * PrmOffset. The static version decides field widths and which optional fields exist, and the
 * static channel counter numbers channel labels across all devices, so Read must run before any
 * helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.DbcFileAccessor;
using NordaTec.Components.ARXMLAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgBinFileAccessor
{
    /// <summary>
    /// CANdb設定ファイル読み込みクラス
    /// </summary>
    public static class CANdbCfgBinFileReader
    {
        #region メンバー変数

        /// <summary>
        /// チャンネル通し番号
        /// </summary>
        private static int totalChIdx;

        /// <summary>
        /// ファイルバージョン
        /// </summary>
        private static int version;

        #endregion メンバー変数

        #region メソッド

        /// <summary>
        /// CANdb設定ファイルの読み込み処理
        /// </summary>
        /// <param name="fileName">CANdb設定ファイルパス</param>
        public static int Read(string fileName, out CANdbCfg txcandbcfg, out CANdbCfg rxcandbcfg)
        {
            // Reset on every call so channel labels restart at Ch1. Both configs are created
            // before the existence check, so callers get empty, non-null objects even when -1 is
            // returned.
            totalChIdx = 1;
            txcandbcfg = new CANdbCfg();
            rxcandbcfg = new CANdbCfg();

            //ファイルが存在しない場合は処理を抜ける
            if (!File.Exists(fileName))
            {
                // -1 means the file is missing; any other return value is the file's format
                // version.
                return -1;
            }

            //ファイルデータを読み込む
            byte[] data = File.ReadAllBytes(fileName);
            // byteOffset indexes into data and is shared by ref with every reader below. prmOffset
            // is a separate running parameter counter that never moves the byte position.
            int byteOffset = 0;
            int prmOffset = 0;

            //バージョン
            version = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            // From version 5 a 4-byte flag follows the version. Its value is not kept; the offset
            // only moves past it so the device count is read from the right place. For a version 4
            // file the device count starts at byte 4, and for version 5 or later at byte 8.
            if (version >= 5)
            {
                //2.0B対応フラグ
                BitConverter.ToInt32(data, byteOffset);
                byteOffset += sizeof(int);
            }

            //デバイス数
            int devCnt = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //デバイス数分回す
            for (int devIdx = 0; devIdx < devCnt; devIdx++)
            {
                //デバイス構成情報読み込み
                ReadDevInfo(data, ref byteOffset, ref prmOffset, txcandbcfg, rxcandbcfg);
            }

            // The version stays in the static field and keeps steering any later helper calls
            // until the next Read call replaces it.
            return version;
        }

        /// <summary>
        /// デバイス構成情報読み込み
        /// </summary>
        private static void ReadDevInfo(byte[] data, ref int byteOffset, ref int prmOffset, CANdbCfg txcandbcfg, CANdbCfg rxcandbcfg)
        {
            //デバイスボードID
            int boardID = BitConverter.ToInt32(data, byteOffset);
            // The device header is a 4-byte board ID, a 2-byte logical ID, a 32-byte name and a
            // 2-byte channel count, 40 bytes in total, followed directly by the channel records.
            byteOffset += sizeof(int);

            //デバイス論理ボード番号
            ushort logicalID = BitConverter.ToUInt16(data, byteOffset);
            byteOffset += sizeof(ushort);

            //デバイス名称
            byte[] strLabel = new byte[32];
            Array.Copy(data, byteOffset, strLabel, 0, strLabel.Length);
            byteOffset += strLabel.Length;

            //チャンネル構成情報数
            ushort chCnt = BitConverter.ToUInt16(data, byteOffset);
            byteOffset += sizeof(ushort);

            int chIdx = 0;

            //デバイス名称のバイト列をstringにして、sufixをトリミングする
            string devName = Encoding.GetEncoding("Shift_JIS").GetString(strLabel);
            // Only trailing NUL padding is removed from the fixed 32-byte field. Decoding as
            // Shift_JIS happens first, so multibyte characters in the name survive intact.
            devName = devName.TrimEnd('\0');

            //DevInfoをnewする
            DevInfo txDevInfo = new DevInfo();
            // Two separate DevInfo objects get identical header data. Each channel then fills the
            // tx one from the Tx half of its record and the rx one from the Rx half.
            txDevInfo.BoardID = boardID;
            txDevInfo.LogcalID = logicalID;
            txDevInfo.DeviceName = devName;
            DevInfo rxDevInfo = new DevInfo();
            rxDevInfo.BoardID = boardID;
            rxDevInfo.LogcalID = logicalID;
            rxDevInfo.DeviceName = devName;

            //チャンネル構成情報数分回す
            for (chIdx = 0; chIdx < chCnt; chIdx++)
            {
                //チャンネル構成情報読み込み
                ReadChInfo(data, ref byteOffset, ref prmOffset, txDevInfo, rxDevInfo);
            }

            // The device is added only after all its channels are read, so each DevList entry
            // holds its complete channel set.
            txcandbcfg.DevList.Add(txDevInfo);
            rxcandbcfg.DevList.Add(rxDevInfo);
        }

        /// <summary>
        /// チャンネル構成情報読み込み
        /// </summary>
        private static void ReadChInfo(byte[] data, ref int byteOffset, ref int prmOffset, DevInfo txDevInfo, DevInfo rxDevInfo)
        {
            //チャンネル番号
            ushort chNo = BitConverter.ToUInt16(data, byteOffset);
            // A channel record is a 2-byte channel number followed by a Tx message block and then
            // an Rx message block. The order of the two ReadMsgInfo calls must match this layout.
            byteOffset += sizeof(ushort);

            CANChInfo txChInfo = new CANChInfo();
            txChInfo.Index = chNo;
            // Labels come from the global counter, not from chNo, so they run on across devices.
            // With two channels on the first device and one on the second, the labels are Ch1, Ch2
            // and Ch3 whatever channel numbers are stored.
            txChInfo.Label = "Ch" + totalChIdx.ToString();

            // This string becomes the FileName of the block's CANdb and ARXML containers.
            // ReadCANDBMsgInfo compares it with Tx or Rx to set each message's direction.
            string fileName = "Tx";
            ReadMsgInfo(data, ref byteOffset, ref prmOffset, fileName, txChInfo);

            txDevInfo.CANChList.Add(chNo, txChInfo);

            CANChInfo rxChInfo = new CANChInfo();
            rxChInfo.Index = chNo;
            // The rx copy gets the same label as the tx copy because the counter only advances
            // after both halves are read.
            rxChInfo.Label = "Ch" + totalChIdx.ToString();

            fileName = "Rx";
            ReadMsgInfo(data, ref byteOffset, ref prmOffset, fileName, rxChInfo);

            rxDevInfo.CANChList.Add(chNo, rxChInfo);

            // The counter advances once per channel, so the channel records of every device share
            // one sequence.
            totalChIdx++;
        }

        /// <summary>
        /// メッセージ構成情報読み込み
        /// </summary>
        private static void ReadMsgInfo(byte[] data, ref int byteOffset, ref int prmOffset, string fileName, CANChInfo chInfo)
        {
            //受信データ数
            ushort recvMsgCnt = BitConverter.ToUInt16(data, byteOffset);
            // Each block starts with a 2-byte entry count, at most 65535. Each entry is a CANdb
            // message or, from version 7, possibly an ARXML frame.
            byteOffset += sizeof(ushort);

            ushort msgIdx = 0;

            // One CANdb container and one ARXML container are built per block, both named after
            // the direction. Both are registered on the channel even when the count is zero or
            // every entry is of the other kind.
            CANdbFileInfo canDbInfo = new CANdbFileInfo();
            canDbInfo.FileName = fileName;
            ArxmlCANInfo arxmlInfo = new ArxmlCANInfo();
            arxmlInfo.FileName = fileName;
            arxmlInfo.PortName = fileName;

            //受信データ数分回す
            for (msgIdx = 0; msgIdx < recvMsgCnt; msgIdx++)
            {
                //バージョンがv.1.7より前の場合は従来の処理
                if (version < 7)
                {
                    // Before version 7 there is no type byte, so every entry is read as a CANdb
                    // message.
                    ReadCANDBMsgInfo(data, ref byteOffset, ref prmOffset, canDbInfo);
                }
                else
                {
                    //設定メッセージ等情報種別
                    byte rcCfgMsgType = data[byteOffset];
                    byteOffset += sizeof(byte);

                    //ArxmlフレームかDBCCANの判定
                    switch (rcCfgMsgType)
                    {
                        // Type 0x00 selects a CANdb message; every other type byte value is read
                        // as an ARXML frame.
                        case 0x00:
                            ReadCANDBMsgInfo(data, ref byteOffset, ref prmOffset, canDbInfo);
                            break;
                        default:
                            ReadArxmlFrmInfo(data, ref byteOffset, ref prmOffset, arxmlInfo);
                            break;
                    }
                }
            }

            //CANDbFileListにCANdbファイル情報を登録する
            chInfo.CANdbList.Add(canDbInfo.FileName, canDbInfo);

            // The ARXML key is built from the finished container, after all of its frames have
            // been added.
            ArxmlCANKey arxmlKey = new ArxmlCANKey(arxmlInfo);
            chInfo.ArxmlList.Add(arxmlKey, arxmlInfo);

        }

        /// <summary>
        /// CANdbメッセージ情報読み込み
        /// </summary>
        /// <param name="data"></param>
        /// <param name="fileInfo"></param>
        private static void ReadCANDBMsgInfo(byte[] data, ref int byteOffset, ref int prmOffset, CANdbFileInfo fileInfo)
        {
            //パラメータオフセット保存
            int startPrmOffset = prmOffset;
            //パラメータ数
            prmOffset += GetMsgPrmCount();

            //論理配列インデックスInt32のバージョン判定
            int logicalArrayIndex = -1;
            // From version 8 a 4-byte logical array index field precedes the ID format. Older
            // files have no such field, and the message keeps -1.
            if (version > 7)
            {
                //論理配列インデックス
                logicalArrayIndex = data[byteOffset];
                byteOffset += sizeof(int);
            }

            //メッセージIDフォーマット
            byte msgIDFormat = data[byteOffset];
            byteOffset += sizeof(byte);

            //メッセージID
            uint msgID = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            //メッセージ長
            byte msgLen = data[byteOffset];
            byteOffset += sizeof(byte);

            //周期時間
            uint cycleTime = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            //ユーザ計算処理ID
            int userCalcID = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //送信ディレイ時間
            int txDelay = 0;
            // Fields were added to the record over versions: the 4-byte transmit delay from
            // version 2, the 1-byte CAN FD flag from version 4 and the 1024-byte path from version
            // 3. When a field is absent it keeps its default, and the offset does not move.
            if (version > 1)
            {
                txDelay = BitConverter.ToInt32(data, byteOffset);
                byteOffset += sizeof(int);
            }

            //CANFD
            bool canFd = false;
            if (version > 3)
            {
                // Only a byte value of exactly 1 means CAN FD; any other value reads as classic
                // CAN.
                canFd = (data[byteOffset] == 1 ? true : false);
                byteOffset += sizeof(byte);
            }

            //ファイル名
            byte[] strFileName = new byte[256];
            Array.Copy(data, byteOffset, strFileName, 0, strFileName.Length);
            byteOffset += strFileName.Length;

            //ファイルパス
            byte[] strFilePath = new byte[1024];

            if (version > 2)
            {
                Array.Copy(data, byteOffset, strFilePath, 0, strFilePath.Length);
                byteOffset += strFilePath.Length;
            }


            //メッセージ名
            byte[] strMsgName = null;
            int labelLength = 0;

            //転送元ファイルバージョン1.5までの場合
            if (version < 6)
            {
                // Names grew from 32 to 200 bytes in version 6, so the record size depends on the
                // version. Reading the wrong width would shift every field that follows.
                labelLength = 32;
                strMsgName = new byte[labelLength];
                Array.Copy(data, byteOffset, strMsgName, 0, strMsgName.Length);
                byteOffset += strMsgName.Length;
            }
            else
            {
                labelLength = 200;
                strMsgName = new byte[labelLength];
                Array.Copy(data, byteOffset, strMsgName, 0, strMsgName.Length);
                byteOffset += strMsgName.Length;
            }

            //シグナル数
            int sigCnt = 0;
            //シグナル数
            if (version > 8)
            {
                // From version 9 the signal count is a 4-byte integer; earlier files store it in
                // one byte, which caps a message at 255 signals. For version 9 or later, the fixed
                // part of a message record is 1507 bytes: 4 index, 1 format, 4 ID, 1 length, 4
                // cycle, 4 user calculation, 4 delay, 1 FD, 256 file name, 1024 path, 200 message
                // name and 4 count.
                sigCnt = BitConverter.ToInt32(data, byteOffset);
                byteOffset += sizeof(int);
            }
            else
            {
                sigCnt = data[byteOffset];
                byteOffset += sizeof(byte);
            }
            

            //バイト列をstringにして、sufixをトリミングする
            string MsgfileName = Encoding.GetEncoding("Shift_JIS").GetString(strFileName);
            string MsgfilePath = Encoding.GetEncoding("Shift_JIS").GetString(strFilePath);
            string MsgName = Encoding.GetEncoding("Shift_JIS").GetString(strMsgName);
            MsgfileName = MsgfileName.TrimEnd('\0');
            MsgfilePath = MsgfilePath.TrimEnd('\0');
            MsgName = MsgName.TrimEnd('\0');


            CANMsgInfo msgInfo = new CANMsgInfo();
            // Direction comes from the container name set in ReadChInfo. A name other than Tx or
            // Rx leaves Direction at its default.
            if (fileInfo.FileName == "Tx")
            {
                msgInfo.Direction = CANDirection.CANDirectionTx;
            }
            else if (fileInfo.FileName == "Rx")
            {
                msgInfo.Direction = CANDirection.CANDirectionRx;
            }
            msgInfo.LogicalArrayIndex = logicalArrayIndex;
            msgInfo.Format = (MsgIDFormat)msgIDFormat;
            msgInfo.CANID = msgID;
            msgInfo.CANFD = canFd;
            msgInfo.Length = msgLen;
            msgInfo.CycleTime = cycleTime;
            msgInfo.UserDefCalcID = userCalcID;
            // A negative user calculation ID disables the user calculation. An ID of 0 or above
            // enables it, so 0 counts as a valid ID.
            if (userCalcID < 0)
            {
                msgInfo.UserDefCalcEnable = false;
            }
            else
            {
                msgInfo.UserDefCalcEnable = true;
            }
            msgInfo.TxDelay = txDelay;
            msgInfo.FileName = MsgfileName;
            msgInfo.FilePath = MsgfilePath;
            msgInfo.Name = MsgName;
            // PrmOffset is the counter value captured before this message added its 32 parameters.
            // For example, with the counter at 0 the message gets 0, two normal signals that
            // follow get 32 and 96, and the counter ends at 160.
            msgInfo.PrmOffset = startPrmOffset;

            // Signal records follow the message header directly, and each call advances both
            // offsets, so they must be read before the next message.
            for (int sigIdx = 0; sigIdx < sigCnt; sigIdx++)
            {
                //シグナル情報読み込み
                ReadCANDBSigInfo(data, ref byteOffset, ref prmOffset, msgInfo);
            }

            CANMsgKey canMsgKey = new CANMsgKey(MsgName, msgID);
            fileInfo.MsgList.Add(canMsgKey, msgInfo);
        }

        /// <summary>
        /// Arxmlフレーム情報読み込み
        /// </summary>
        private static void ReadArxmlFrmInfo(byte[] data, ref int byteOffset, ref int prmOffset, ArxmlCANInfo arxmlInfo)
        {
            // Unlike CANdb messages and PDUs, a frame reserves no parameters of its own; prmOffset
            // is only passed through to its PDUs.
            ArxmlCANFrameInfo frameInfo = new ArxmlCANFrameInfo();

            //論理配列インデックスInt32のバージョン判定
            int logicalArrayIndex = -1;
            // As for CANdb messages, the 4-byte index field exists only from version 8; otherwise
            // the frame keeps -1.
            if (version > 7)
            {
                //論理配列インデックス
                logicalArrayIndex = data[byteOffset];
                byteOffset += sizeof(int);
            }
            frameInfo.LogicalArrayIndex = logicalArrayIndex;

            frameInfo.Format = (MsgIDFormat)data[byteOffset];
            byteOffset += sizeof(byte);

            frameInfo.Id = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            frameInfo.Length = data[byteOffset];
            byteOffset += sizeof(byte);

            // The frame header is the optional index, a 1-byte ID format, a 4-byte ID, a 1-byte
            // length, a 4-byte gateway ID and a 200-byte name, followed by the PDU count.
            frameInfo.GatewayId = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //ファイル名
            byte[] strFileName = new byte[200];
            Array.Copy(data, byteOffset, strFileName, 0, strFileName.Length);
            //バイト列をstringにして、sufixをトリミングする
            string fileName = Encoding.GetEncoding("Shift_JIS").GetString(strFileName);
            fileName = fileName.TrimEnd('\0');
            frameInfo.Name = fileName;
            byteOffset += strFileName.Length;

            //PDU数
            int pduCnt = 0;
            // The PDU count width follows the same version 9 switch as the signal count: 4 bytes
            // from version 9, one byte before.
            if (version > 8)
            {
                //PDU数
                pduCnt = BitConverter.ToInt32(data, byteOffset);
                byteOffset += sizeof(int);
            }
            else
            {
                pduCnt = data[byteOffset];
                byteOffset += sizeof(byte);
            }

            //Pdu数分回す
            for (int pduIdx = 0; pduIdx < pduCnt; pduIdx++)
            {
                //Pdu情報読み込み
                ReadArxmlPduInfo(data, ref byteOffset, ref prmOffset, frameInfo);
            }

            // The frame key is built only after all PDUs are attached to the frame.
            ArxmlCANFrameKey frameKey = new ArxmlCANFrameKey(frameInfo);
            arxmlInfo.FrameList.Add(frameKey, frameInfo);
        }

        /// <summary>
        /// Arxml Pdu情報読み込み
        /// </summary>
        private static void ReadArxmlPduInfo(byte[] data, ref int byteOffset, ref int prmOffset, ArxmlCANFrameInfo frameInfo)
        {
            //パラメータオフセット保存
            int startPrmOffset = prmOffset;
            //パラメータ数
            prmOffset += GetMsgPrmCount();

            // Like a CANdb message, each PDU reserves the message parameter count before its
            // signals. PDU, message and signal slots therefore all come from one shared counter
            // sequence across the whole file.
            ArxmlCANPduInfo pduInfo = new ArxmlCANPduInfo();

            //論理配列インデックスInt32のバージョン判定
            int logicalArrayIndex = -1;
            if (version > 7)
            {
                //論理配列インデックス
                logicalArrayIndex = data[byteOffset];
                byteOffset += sizeof(int);
            }
            pduInfo.LogicalArrayIndex = logicalArrayIndex;

            // The fixed PDU fields take 40 bytes after the optional index. These are a 1-byte
            // length, 2-byte start bit, 2-byte signed update bit and 1-byte mode, then five 4-byte
            // timing values, a 1-byte byte order, three 4-byte values and a 1-byte CAN FD flag.
            pduInfo.Length = data[byteOffset];
            byteOffset += sizeof(byte);

            pduInfo.StartBitPos = BitConverter.ToUInt16(data, byteOffset);
            byteOffset += sizeof(ushort);

            // Read as a signed 16-bit value, unlike the unsigned start bit before it.
            pduInfo.UpdateBitPos = BitConverter.ToInt16(data, byteOffset);
            byteOffset += sizeof(short);

            pduInfo.TransmissionMode = (eTransmissionMode)data[byteOffset];
            byteOffset += sizeof(byte);

            pduInfo.CycleTimeMs = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            pduInfo.CycleOffsetMs = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            pduInfo.NumRepetitions = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            pduInfo.RepetitionPeriodMs = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            pduInfo.MinDelayMs = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            pduInfo.ByteOrder = (PduByteOrder)data[byteOffset];
            byteOffset += sizeof(byte);

            pduInfo.UserDefCalcId = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);
            
            pduInfo.GatewayId = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            pduInfo.TxDelay = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            // BitConverter.ToBoolean treats any nonzero byte as true.
            pduInfo.IsCANFD = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            // Same rule as for messages: only a negative ID disables the user calculation.
            if (pduInfo.UserDefCalcId < 0)
            {
                pduInfo.UserDefCalcEnable = false;
            }
            else
            {
                pduInfo.UserDefCalcEnable = true;
            }

            //ファイル名
            byte[] strFileName = new byte[256];
            // The 256-byte file name, 1024-byte path and 200-byte name are always read here with
            // no version check, since ARXML entries appear only from version 7 on.
            Array.Copy(data, byteOffset, strFileName, 0, strFileName.Length);
            byteOffset += strFileName.Length;

            //ファイルパス
            byte[] strFilePath = new byte[1024];
            Array.Copy(data, byteOffset, strFilePath, 0, strFilePath.Length);
            byteOffset += strFilePath.Length;

            //メッセージ名
            byte[] strMsgName = new byte[200];
            Array.Copy(data, byteOffset, strMsgName, 0, strMsgName.Length);
            byteOffset += strMsgName.Length;

            //バイト列をstringにして、sufixをトリミングする
            string MsgfileName = Encoding.GetEncoding("Shift_JIS").GetString(strFileName);
            string MsgfilePath = Encoding.GetEncoding("Shift_JIS").GetString(strFilePath);
            string MsgName = Encoding.GetEncoding("Shift_JIS").GetString(strMsgName);
            MsgfileName = MsgfileName.TrimEnd('\0');
            MsgfilePath = MsgfilePath.TrimEnd('\0');
            MsgName = MsgName.TrimEnd('\0');

            pduInfo.FileName = MsgfileName;
            pduInfo.FilePath = MsgfilePath;
            pduInfo.Name = MsgName;

            // E2E情報
            pduInfo.E2EInfo = ReadE2EInfo(data, ref byteOffset);

            // セキュアコミ情報
            pduInfo.SecureCommInfo = ReadSecureCommInfo(data, ref byteOffset);

            // By this point the 82-byte E2E block and the 252-byte secure communication block have
            // been consumed. Both sit between the names and the signal count, so their reads must
            // stay before the count.
            pduInfo.PrmOffset = startPrmOffset;

            int sigCnt = 0;

            //シグナル数
            if (version > 8)
            {
                // Same version 9 width switch as for CANdb messages.
                sigCnt = BitConverter.ToInt32(data, byteOffset);
                byteOffset += sizeof(int);
            }
            else
            {
                sigCnt = data[byteOffset];
                byteOffset += sizeof(byte);
            }

            for (int sigIdx = 0; sigIdx < sigCnt; sigIdx++)
            {
                //シグナル情報読み込み
                ReadArxmlSigInfo(data, ref byteOffset, ref prmOffset, pduInfo);
            }

            // The PDU key is built after the signals are attached, from the completed PDU.
            ArxmlCANPduKey pduKey = new ArxmlCANPduKey(pduInfo);
            frameInfo.PduList.Add(pduKey, pduInfo);
        }

        /// <summary>
        /// E2E情報の読み込み
        /// </summary>
        private static E2EInfo ReadE2EInfo(byte[] data, ref int byteOffset)
        {
            // The E2E block has a fixed size of 82 bytes: a 1-byte valid flag, a 1-byte category,
            // 16 data IDs of 4 bytes each, and four 4-byte length and offset values. All 16 IDs
            // are read even when the flag is false, so the offset stays aligned.
            var Info = new E2EInfo();

            Info.Valid = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            Info.Category = (eE2ECategory)data[byteOffset];
            byteOffset += sizeof(byte);

            for (byte i = 0; i < 16; ++i)
            {
                uint dataID = BitConverter.ToUInt32(data, byteOffset);
                byteOffset += sizeof(uint);

                Info.DataIDs.Add(dataID);
            }

            Info.E2EDataLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.E2ECRCOffset = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.E2ECounterOffset = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.E2EDataOffset = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            return Info;
        }

        /// <summary>
        /// Secureでのコミニュケーション情報
        /// </summary>
        private static SecureCommInfo ReadSecureCommInfo(byte[] data, ref int byteOffset)
        {
            // The secure communication block is a fixed 252 bytes. It holds a 1-byte flag, two
            // 4-byte lengths, a 200-byte algorithm name, nine 4-byte values, a 1-byte flag, a
            // 4-byte key ID and two more 1-byte flags.
            var Info = new SecureCommInfo();

            Info.Valid = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            Info.AuthByteLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.SecureByteLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            byte[] authAlgorithm = new byte[200];
            // The algorithm name sits between the lengths and the remaining numbers. It is copied
            // here so the offset can move on, and it is decoded only after all numeric fields are
            // read.
            Array.Copy(data, byteOffset, authAlgorithm, 0, authAlgorithm.Length);
            byteOffset += authAlgorithm.Length;

            Info.AuthInfoTxLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.FreshValBitLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.FreshValTxBitLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.AuthDataFreshBitLength = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.AuthDataFreshStartBit = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.AuthBuildAttempts = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.AuthRetries = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.AuthDataId = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.AuthFreshValId = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.UseCryptoPdu = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            Info.MACGenKeyId = BitConverter.ToUInt32(data, byteOffset);
            byteOffset += sizeof(uint);

            Info.SecVerify = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            Info.UseAuthDataFresh = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            // Decoded the same way as other names: Shift_JIS, then trailing NULs removed.
            string AuthAlgorithm = Encoding.GetEncoding("Shift_JIS").GetString(authAlgorithm);
            AuthAlgorithm = AuthAlgorithm.TrimEnd('\0');
            Info.AuthAlgorithm = AuthAlgorithm;

            return Info;
        }

        /// <summary>
        /// シグナル構成情報読み込み
        /// </summary>
        private static void ReadCANDBSigInfo(byte[] data, ref int byteOffset, ref int prmOffset, CANMsgInfo msgInfo)
        {
            //パラメータオフセット保存
            int startPrmOffset = prmOffset;

            //論理配列インデックス
            int logicalArrayIndex = BitConverter.ToInt32(data, byteOffset);
            // In a signal record the logical index is a 4-byte integer in every version, unlike
            // the version-dependent field in message records.
            byteOffset += sizeof(int);

            //開始位置
            ushort startBit;
            // The start bit widened from one byte to two in version 4, which allows start bits
            // above 255.
            if (version > 3)
            {
                startBit = BitConverter.ToUInt16(data, byteOffset);
                byteOffset += sizeof(ushort);
            }
            else
            {
                startBit = data[byteOffset];
                byteOffset += sizeof(byte);
            }

            //ビット数
            byte bitCount = data[byteOffset];
            byteOffset += sizeof(byte);

            //バイトオーダー
            byte byteOrder = data[byteOffset];
            byteOffset += sizeof(byte);

            //値型
            byte valueType = data[byteOffset];
            byteOffset += sizeof(byte);

            //デフォルト値
            double defaultVal = BitConverter.ToDouble(data, byteOffset);
            // Five 8-byte values follow. In version 10 files they may carry raw 64-bit integers
            // rather than doubles; this is resolved below, once the bit count and value type are
            // known.
            byteOffset += sizeof(double);

            //係数
            double factor = BitConverter.ToDouble(data, byteOffset);
            byteOffset += sizeof(double);

            //オフセット
            double offset = BitConverter.ToDouble(data, byteOffset);
            byteOffset += sizeof(double);

            //最小値
            double min = BitConverter.ToDouble(data, byteOffset);
            byteOffset += sizeof(double);

            //最大値
            double max = BitConverter.ToDouble(data, byteOffset);
            byteOffset += sizeof(double);

            //マルチプレクサ種別
            byte muxType = data[byteOffset];
            byteOffset += sizeof(byte);

            //マルチプレクサ値
            int muxVal = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //ユーザ計算処理ID
            int userCalcID = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //シグナル種別
            byte sigCtrlType = data[byteOffset];
            // A control type of 0 marks a normal signal; any other value marks padding, which is
            // read in full but not kept.
            byteOffset += sizeof(byte);

            //シグナル名称
            byte[] strLabel = null;
            int labelLength = 0;

            //転送元ファイルバージョンが1.5以前の場合
            if (version < 6)
            {
                // The name width follows the same version 6 switch as message names, 32 bytes
                // before and 200 from then on.
                labelLength = 32;
                strLabel = new byte[labelLength];
                Array.Copy(data, byteOffset, strLabel, 0, strLabel.Length);
                byteOffset += strLabel.Length;
            }
            else
            {
                labelLength = 200;
                strLabel = new byte[labelLength];
                Array.Copy(data, byteOffset, strLabel, 0, strLabel.Length);
                byteOffset += strLabel.Length;
            }

            //単位
            byte[] strUnit = new byte[32];
            // The unit field is 32 bytes in every version.
            Array.Copy(data, byteOffset, strUnit, 0, strUnit.Length);
            byteOffset += strUnit.Length;

            //値テーブル
            List<ValueDef> valueDefs = ReadValueTable(data, ref byteOffset);

            //通信タイプのパディングは読み飛ばす
            if (sigCtrlType != 0)
            {
                // Padding records return only after their value table is read, so the offset
                // already points at the next record. They add no parameters and no SigList entry.
                return;
            }

            //バイト列をstringにして、sufixをトリミングする
            string sigLabel = Encoding.GetEncoding("Shift_JIS").GetString(strLabel);
            string sigUnit = Encoding.GetEncoding("Shift_JIS").GetString(strUnit);
            sigLabel = sigLabel.TrimEnd('\0');
            sigUnit = sigUnit.TrimEnd('\0');

            string defValStr = "0.0";
            string minValStr = "0.0";
            string maxValStr = "0.0";

            //バージョン確認
            if (version < 10)
            {
                // Files before version 10 store these as real doubles, formatted with R so the
                // text round-trips to the same double.
                defValStr = defaultVal.ToString("R");
                minValStr = min.ToString("R");
                maxValStr = max.ToString("R");
            }
            else if (bitCount > 32 && bitCount < 65 && valueType == 1)
            {
                // From version 10, for signals of 33 to 64 bits with value type 1, the eight bytes
                // hold an unsigned integer, and DoubleToInt64Bits returns those bits unchanged. On
                // a little-endian host, bytes 01 00 00 00 00 00 00 00 read as a tiny double but
                // print as 1, and all bits set print as 18446744073709551615.
                defValStr = ((UInt64)BitConverter.DoubleToInt64Bits(defaultVal)).ToString();
                minValStr = ((UInt64)BitConverter.DoubleToInt64Bits(min)).ToString();
                maxValStr = ((UInt64)BitConverter.DoubleToInt64Bits(max)).ToString();
            }
            else if (bitCount > 32 && bitCount < 65 && valueType == 0)
            {
                // Value type 0 keeps the same bits as a signed integer, so all bits set print as
                // -1.
                defValStr = ((Int64)BitConverter.DoubleToInt64Bits(defaultVal)).ToString();
                minValStr = ((Int64)BitConverter.DoubleToInt64Bits(min)).ToString();
                maxValStr = ((Int64)BitConverter.DoubleToInt64Bits(max)).ToString();
            }
            else
            {
                // Signals of 32 bits or fewer, or with another value type, stay doubles even in
                // version 10 files.
                defValStr = defaultVal.ToString("R");
                minValStr = min.ToString("R");
                maxValStr = max.ToString("R");
            }

            CANSigInfo sigInfo = new CANSigInfo();
            sigInfo.LogicalSigIndex = logicalArrayIndex;
            sigInfo.SigDef.StartBit = startBit;
            sigInfo.SigDef.BitCount = bitCount;
            sigInfo.SigDef.ByteOrder = (SigByteOrder)byteOrder;
            sigInfo.SigDef.ValueType = (SigValueType)valueType;
            sigInfo.SigDef.DefaultValue = defValStr;
            sigInfo.SigDef.Factor = factor;
            sigInfo.SigDef.Offset = offset;
            sigInfo.SigDef.Min = minValStr;
            sigInfo.SigDef.Max = maxValStr;
            sigInfo.SigDef.MultiplexerType = (SigMultiplexerType)muxType;
            sigInfo.SigDef.MultiplexValue = (uint)muxVal;
            sigInfo.UserDefCalcID = userCalcID;
            if (userCalcID < 0)
            {
                sigInfo.UserDefCalcEnable = false;
            }
            else
            {
                sigInfo.UserDefCalcEnable = true;
            }
            sigInfo.SigControlType = (SigControlType)sigCtrlType;
            sigInfo.SigDef.Label = sigLabel;
            sigInfo.SigDef.Unit = sigUnit;
            sigInfo.SigDef.ValueTable = valueDefs;
            sigInfo.SigKey.Label = sigLabel;
            sigInfo.SigKey.StartBit = startBit;

            // Reaching this line means the control type is 0, so from version 4 every such signal
            // takes 64 parameters. In version 3 or older it does so only when its start bit is
            // below 64; otherwise PrmOffset is left unset and the counter does not move.
            if ((version <= 3 && startBit < 64) || (version > 3 && sigCtrlType == 0))
            {
                prmOffset += 64;
                sigInfo.PrmOffset = startPrmOffset;
            }

            msgInfo.SigList.Add(sigInfo.SigKey, sigInfo);
        }

        /// <summary>
        /// Arxml制御変数情報
        /// </summary>
        private static void ReadArxmlSigInfo(byte[] data, ref int byteOffset, ref int prmOffset, ArxmlCANPduInfo pduInfo)
        {
            //パラメータオフセット保存
            int startPrmOffset = prmOffset;

            // ARXML signal fields have fixed widths in every version and are read straight into
            // sigInfo. Only the initial value and CompuMethod limits depend on the version.
            ArxmlCANSigInfo sigInfo = new ArxmlCANSigInfo();

            //論理配列インデックス
            sigInfo.LogicalSigIndex = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //開始位置
            sigInfo.StartBit = BitConverter.ToUInt16(data, byteOffset);
            byteOffset += sizeof(ushort);

            //アップデートビット
            sigInfo.UpdateBit = BitConverter.ToInt16(data, byteOffset);
            byteOffset += sizeof(short);

            //ビット数
            sigInfo.Length = data[byteOffset];
            byteOffset += sizeof(byte);

            //バイトオーダー
            sigInfo.ByteOrder = (SigByteOrder)data[byteOffset];
            byteOffset += sizeof(byte);

            //値型
            sigInfo.ValueType = (SigValueType)data[byteOffset];
            byteOffset += sizeof(byte);

            //ベースタイプサイズ
            sigInfo.BaseTypeSize = data[byteOffset];
            byteOffset += sizeof(byte);

            //初期値
            double initVal = BitConverter.ToDouble(data, byteOffset);

            // The initial value uses the same version 10, 33 to 64 bit rule as CANdb signals,
            // driven by the length and value type read just above.
            string InitVal = "0.0";
            //ファイルのバージョンで初期値の処理を変更
            if (version < 10)
            {
                InitVal = initVal.ToString("R");
            }
            else if (sigInfo.Length > 32 && sigInfo.Length < 65 && sigInfo.ValueType == SigValueType.Unsigned)
            {
                InitVal = ((UInt64)BitConverter.DoubleToInt64Bits(initVal)).ToString();
            }
            else if (sigInfo.Length > 32 && sigInfo.Length < 65 && sigInfo.ValueType == SigValueType.Signed)
            {
                InitVal = ((Int64)BitConverter.DoubleToInt64Bits(initVal)).ToString();
            }
            else
            {
                InitVal = initVal.ToString("R");
            }

            sigInfo.InitValue = InitVal;
            byteOffset += sizeof(double);

            //ゲートウェイ
            sigInfo.GatewayId = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //ユーザ計算処理ID
            sigInfo.UserDefCalcId = BitConverter.ToInt32(data, byteOffset);
            byteOffset += sizeof(int);

            //送信種別
            sigInfo.ControlType = (SigControlType)data[byteOffset];
            byteOffset += sizeof(byte);

            if (sigInfo.UserDefCalcId < 0)
            {
                sigInfo.UserDefCalcEnable = false;
            }
            else
            {
                sigInfo.UserDefCalcEnable = true;
            }

            //シグナル名称
            byte[] strLabel = new byte[200];
            Array.Copy(data, byteOffset, strLabel, 0, strLabel.Length);
            byteOffset += strLabel.Length;

            //単位
            byte[] strUnit = new byte[32];
            Array.Copy(data, byteOffset, strUnit, 0, strUnit.Length);
            byteOffset += strUnit.Length;

            //送信プロパティ
            sigInfo.TransferProp = (eTransferProperty)data[byteOffset];
            byteOffset += sizeof(byte);

            //ダイナミックレングス
            sigInfo.DynamicLength = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            //変換の有無(CompuMethod使ってよいか)
            sigInfo.CompuMethodEnable = BitConverter.ToBoolean(data, byteOffset);
            byteOffset += sizeof(byte);

            //P2Iカテゴリー
            sigInfo.P2ICategory = (eCompuMethodCategory)(sbyte)data[byteOffset];
            // The category byte is cast through sbyte, so byte values 128 to 255 become negative;
            // for example, 0xFF becomes -1.
            byteOffset += sizeof(sbyte);

            //P2Iスケール情報
            sigInfo.P2ICompuMethodList = ReadCompuMethod(data, ref byteOffset, sigInfo.Length, sigInfo.ValueType);

            //I2Pカテゴリー
            sigInfo.I2PCategory = (eCompuMethodCategory)(sbyte)data[byteOffset];
            byteOffset += sizeof(sbyte);

            //I2Pスケール情報
            sigInfo.I2PCompuMethodList = ReadCompuMethod(data, ref byteOffset, sigInfo.Length, sigInfo.ValueType);

            //通信タイプのパディングは除く
            if (sigInfo.ControlType != SigControlType.Normal)
            {
                // Padding signals return here after both CompuMethod lists are read, so the offset
                // is aligned with the next record. Their name and parameter slot are left unset,
                // and they are not added.
                return;
            }

            //バイト列をstringにして、sufixをトリミングする
            string sigLabel = Encoding.GetEncoding("Shift_JIS").GetString(strLabel);
            string sigUnit = Encoding.GetEncoding("Shift_JIS").GetString(strUnit);
            sigLabel = sigLabel.TrimEnd('\0');
            sigUnit = sigUnit.TrimEnd('\0');

            sigInfo.Name = sigLabel;
            sigInfo.Unit = sigUnit;

            // Every normal ARXML signal reserves 64 parameters, with no version condition.
            prmOffset += 64;
            sigInfo.PrmOffset = startPrmOffset;

            //各鍵項目の値がセットされるから、sigInfoからArxmlCANSigKeyを取得する
            ArxmlCANSigKey sigKey = new ArxmlCANSigKey(sigInfo);
            pduInfo.SigList.Add(sigKey, sigInfo);
        }

        /// <summary>
        /// 値テーブル読み込み
        /// </summary>
        private static List<ValueDef> ReadValueTable(byte[] data, ref int byteOffset)
        {
            //値数
            uint cnt = BitConverter.ToUInt32(data, byteOffset);
            // The count is a 4-byte unsigned value, and each entry takes 36 bytes: a 4-byte value
            // and a 32-byte description. A table of 3 entries therefore spans 4 + 108 = 112 bytes.
            byteOffset += sizeof(uint);

            List<ValueDef> valueDefs = new List<ValueDef>();

            //値数分回す
            for (uint valIdx = 0; valIdx < cnt; valIdx++)
            {
                //値
                uint val = BitConverter.ToUInt32(data, byteOffset);
                byteOffset += sizeof(uint);

                //説明文
                byte[] strDesc = new byte[32];
                Array.Copy(data, byteOffset, strDesc, 0, strDesc.Length);
                byteOffset += strDesc.Length;

                //バイト列をstringにして、sufixをトリミングする
                string description = Encoding.GetEncoding("Shift_JIS").GetString(strDesc);
                description = description.TrimEnd('\0');

                ValueDef valueDef = new ValueDef();
                valueDef.Value = val;
                valueDef.Description = description;

                valueDefs.Add(valueDef);
            }

            return valueDefs;
        }

        /// <summary>
        /// Reads a list of computation scales, each with limits, interval types and numerator and
        /// denominator coefficient lists. Length and ValueType decide, as for initial values,
        /// whether the limits in version 10 files are raw 64-bit integers. The scale count is one
        /// byte, so at most 255 scales are read.
        /// </summary>
        private static List<CompuScaleInfo> ReadCompuMethod(byte[] data, ref int byteOffset, uint Length, SigValueType ValueType)
        {
            List<CompuScaleInfo> compuMethodList = new List<CompuScaleInfo>();

            //CompuMethod数
            byte Count = data[byteOffset];
            byteOffset += sizeof(byte);

            for (byte i = 0; i < Count; ++i)
            {
                CompuScaleInfo compuScale = new CompuScaleInfo();

                //LowerLimit
                double lowerlimit = BitConverter.ToDouble(data, byteOffset);


                string LowerLimit = "0.0";
                //ファイルのバージョンで初期値の処理を変更
                if (version < 10)
                {
                    LowerLimit = lowerlimit.ToString("R");
                }
                else if (Length > 32 && Length < 65 && ValueType == SigValueType.Unsigned)
                {
                    LowerLimit = ((UInt64)BitConverter.DoubleToInt64Bits(lowerlimit)).ToString();
                }
                else if (Length > 32 && Length < 65 && ValueType == SigValueType.Signed)
                {
                    LowerLimit = ((Int64)BitConverter.DoubleToInt64Bits(lowerlimit)).ToString();
                }
                else
                {
                    LowerLimit = lowerlimit.ToString("R");
                }

                compuScale.LowerLimit = LowerLimit;
                byteOffset += sizeof(double);


                // Each limit is followed by a 1-byte interval type. A scale with n numerators and
                // d denominators takes 8 + 1 + 8 + 1 + 1 + 8n + 1 + 8d bytes, so 2 numerators and
                // 1 denominator give 44 bytes.
                compuScale.LowerLimitIntervalType = (eIntervalType)data[byteOffset];
                byteOffset += sizeof(byte);

                //UpperLimit
                double upperlimit = BitConverter.ToDouble(data, byteOffset);


                string UpperLimit = "0.0";
                //ファイルのバージョンで初期値の処理を変更
                if (version < 10)
                {
                    UpperLimit = upperlimit.ToString("R");
                }
                else if (Length > 32 && Length < 65 && ValueType == SigValueType.Unsigned)
                {
                    UpperLimit = ((UInt64)BitConverter.DoubleToInt64Bits(upperlimit)).ToString();
                }
                else if (Length > 32 && Length < 65 && ValueType == SigValueType.Signed)
                {
                    UpperLimit = ((Int64)BitConverter.DoubleToInt64Bits(upperlimit)).ToString();
                }
                else
                {
                    UpperLimit = upperlimit.ToString("R");
                }

                compuScale.UpperLimit = UpperLimit;
                byteOffset += sizeof(double);

                compuScale.UpperLimitIntervalType = (eIntervalType)data[byteOffset];
                byteOffset += sizeof(byte);

                //Numberator数
                byte numeratorCount = data[byteOffset];
                // The coefficient counts are single bytes, so each list holds at most 255 values.
                byteOffset += sizeof(byte);

                compuScale.Numerator = new List<double>();

                // Coefficients are always read as plain doubles, unlike the limits.
                for (byte j = 0; j < numeratorCount; ++j)
                {
                    double numerator = BitConverter.ToDouble(data, byteOffset);
                    byteOffset += sizeof(double);

                    compuScale.Numerator.Add(numerator);
                }

                //Denominator数
                byte denominatorCount = data[byteOffset];
                byteOffset += sizeof(byte);

                compuScale.Denominator = new List<double>();

                for (byte j = 0; j < denominatorCount; ++j)
                {
                    double denominator = BitConverter.ToDouble(data, byteOffset);
                    byteOffset += sizeof(double);

                    compuScale.Denominator.Add(denominator);
                }

                compuMethodList.Add(compuScale);
            }

            return compuMethodList;
        }

        /// <summary>
        /// バージョンごとのメッセージパラメータ個数を取得
        /// </summary>
        private static int GetMsgPrmCount()
        {
            // Returns 32 for version 1 and above, and 0 otherwise. This is the number of parameter
            // slots each CANdb message or ARXML PDU reserves before its signals.
            var result = 0;

            if (version == 1)
            {
                result = 32;
            }
            else if (version >= 2)
            {
                result = 32;
            }

            return result;
        }

        #endregion メソッド
    }
}

/*
 * Maps writes for CAN database parameters onto the flat index space of a CANDBCommander, and maps
 * a flat index back to the configured message or signal it belongs to. The setters build one or
 * more SimModelParam entries and hand them to the commander in a single SetProperty call. Each
 * entry's index is prmOffset plus a fixed slot (12 manual value, 13 switch, 14 operand, 15 raw or
 * special value) plus CANDBPARAM_OFFSET. The search methods walk the device, channel, database and
 * message or PDU layers, patch the matching in-memory attribute, and return a ParamObjectKey
 * describing the hit.
 */
using System;
using System.Collections.Generic;
using NordaTec.Components.ARXMLAccessor;
using NordaTec.TcNgi.Components.CANdbCfgInfo;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace BrariVan
{
    /// <summary>
    /// The Enable flag gates only the setter paths; the search methods run whatever its value.
    /// </summary>
    internal class SetCANdbParam
    {
        // スイッチ
        internal const int SWITCH_SIGNAL = 0;
        internal const int SWITCH_MANUAL = 1;
        internal const int SWITCH_SIGNAL_RAW = 2;
        internal const int SWITCH_MANUAL_RAW = 3;
        internal const int SWITCH_OPERATION = 4;
        internal const int SWITCH_SPECIAL = 5;

        // OEP
        internal const int OPERATION_DIRECT = 0;        // 信号値＝オペランド値
        internal const int OPERATION_OFFSET = 1;        // 信号値＝信号値＋オペランド値
        internal const int OPERATION_MAGNIFICATION = 2; // 信号値＝信号値×２^オペランド値

        /// <summary>
        /// Example: prmOffset 100 with the manual slot gives 100 + 12 + 0x10000000 = 0x10000070.
        /// </summary>
        internal const int CANDBPARAM_OFFSET = 0x10000000;  // 制御IFパラメータのObjectIDを取得するための加算値
        /// <summary>
        /// When false, every public setter below returns before touching the commander.
        /// SearchCANdbObject and SearchArxmlObject ignore it. It starts true.
        /// </summary>
        internal bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        private bool enable = true;

        internal SetCANdbParam()
        {
        }

        /// <summary>
        /// Passes the whole list in one SetProperty call, so the multi-entry Switch helpers reach
        /// the commander in a single call rather than as separate writes.
        /// </summary>
        internal void SetParam(
            CANDBCommander commander,
            List<SimModelParam> paramList)
        {
            if (!this.enable)
                return;

            //パラメータに反映する為の値を設定
            commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_CANdbParam, paramList);
        }

        /// <summary>
        /// Adds nothing to prmIndex, so callers must pass the full index with CANDBPARAM_OFFSET
        /// already included.
        /// </summary>
        internal void SetParam(
            CANDBCommander commander,
            int prmIndex,
            double value)
        {
            if (!this.enable)
                return;

            SimModelParam candbParam = new SimModelParam();
            candbParam.Index = prmIndex;
            candbParam.Value = value;

            //パラメータに反映する為の値を設定
            commander.SetProperty(CANDBCommander.eCANDBPropID.CDPID_CANdbParam, candbParam);
        }

        // 手動値設定＋スイッチ解除（RAW値有効）
        internal void SetManual(
            CANDBCommander commander,
            int prmOffset,
            double manualValue,
            int switchIndex)
        {
            if (!this.enable)
                return;

            // Only the manual-value slot is written here; the switch slot (13) is not touched by
            // this method.
            int settingIndex = prmOffset + 12 + CANDBPARAM_OFFSET;  // 12:手動設定値

            // パラメータ設定
            SetParam(commander, settingIndex, manualValue);
        }
        
        /// <summary>
        /// 信号設定（offset = ＋CANDBPARAM_OFFSET）
        /// </summary>
        /// <param name="commander"></param>
        /// <param name="prmOffset"></param>
        /// <param name="manualValue"></param>
        /// <param name="switchIndex"></param>
        /// <param name="operation"></param>
        internal void SetSwitch(CANDBCommander commander, int prmOffset, double manualValue, int switchIndex, int operation)
        {
            if (!this.enable)
                return;

            // Each branch writes the switch slot plus the value slots that source needs: signal
            // sources write only the switch, manual sources add slot 12, and operation adds slots
            // 12 and 14. A negative switchIndex matches no case and fails the default branch's
            // test, so nothing is sent.
            switch (switchIndex)
            {
                case SWITCH_SIGNAL:
                    SwitchSignal(commander, prmOffset);
                    break;

                case SWITCH_MANUAL:
                    SwitchManual(commander, prmOffset, manualValue);
                    break;

                case SWITCH_SIGNAL_RAW:
                    SwitchSignalRaw(commander, prmOffset);
                    break;

                case SWITCH_MANUAL_RAW:
                    SwitchManualRaw(commander, prmOffset, manualValue);
                    break;

                case SWITCH_OPERATION:
                    SwitchOperation(commander, prmOffset, manualValue, operation);
                    break;

                default:
                    // Any index from SWITCH_SPECIAL upward is accepted. For example, switchIndex 7
                    // writes 2 to slot 15 and SWITCH_SPECIAL to slot 13.
                    if (switchIndex >= SWITCH_SPECIAL)
                        SwitchSpecial(commander, prmOffset, switchIndex);
                    break;
            }
        }

        // OEP設定
        internal void SetOperation(
            CANDBCommander commander,
            int prmOffset,
            int operation)
        {
            if (!this.enable)
                return;

            // Writes only the operand slot, and the switch slot is left as it is. The int
            // operation is widened to double for SimModelParam.Value.
            int operationIndex = prmOffset + 14 + CANDBPARAM_OFFSET;  // 14:オペランド値

            // パラメータ設定
            SetParam(commander, operationIndex, operation);
        }

        // 手動値設定＋スイッチ解除（RAW値無効）
        internal void ResetSwitch(
            CANDBCommander commander,
            int prmOffset)
        {
            if (!this.enable)
                return;

            // Zeroes slot 15 and sets slot 13 back to SWITCH_SIGNAL in one SetProperty call.
            // SwitchSignal writes only slot 13, whereas this also clears any raw or special value
            // held in slot 15.
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam swResetParam = new SimModelParam();
            swResetParam.Index = prmOffset + 15 + CANDBPARAM_OFFSET;  // 15:Raw値
            swResetParam.Value = 0;
            paramList.Add(swResetParam);

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = 0;  // SWITCH_SIGNAL
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }

        /// <summary>
        /// Searches every device, channel, DBC file and message in enumeration order and stops at
        /// the first range that contains index. A hit in a message block patches the message and
        /// returns a key with both signal keys null. A hit in a signal's 64-slot block patches the
        /// signal and fills CANSigKey. Returns null when nothing matches, when candbcfg is null, or
        /// when UpdateSigParam rejects the offset.
        /// </summary>
        internal ParamObjectKey SearchCANdbObject(int index, double value, CANdbCfg candbcfg, int version)
        {
            // Example: with version 2 and a message PrmOffset of 1000, the message attributes sit
            // at 1000..1031, and index 1005 gives paramOffset 5.
            int prmDef_MaxIndex = GetMsgParamCount(version);
            // Each signal owns a block of 64 indexes starting at its own PrmOffset.
            int prmSigOffset = 64;
            int minIndex = 0;
            int maxIndex = 0;

            if (candbcfg == null)
                return null;

            // CANメッセージ送信情報検索
            foreach (DevInfo dev in candbcfg.DevList)
            {
                foreach (CANChInfo cch in dev.CANChList.Values)
                {
                    foreach (CANdbFileInfo fileInfo in cch.CANdbList.Values)
                    {
                        foreach (CANMsgInfo msgInfo in fileInfo.MsgList.Values)
                        {
                            int paramOffset = 0;

                            // パラメータメッセージ属性
                            minIndex = msgInfo.PrmOffset;
                            maxIndex = minIndex + prmDef_MaxIndex;
                            // The upper bound is exclusive, so index == maxIndex is left for the
                            // signal range checked next.
                            if (index >= minIndex && index < maxIndex)
                            {
                                paramOffset = index - msgInfo.PrmOffset;
                                // The update runs before the key is built, so a write to IDX_CANID
                                // yields a key carrying the new CAN ID. An offset with no case in
                                // UpdateMsgParam changes nothing but still returns a key.
                                UpdateMsgParam(msgInfo, paramOffset, value);

                                ParamObjectKey key = new ParamObjectKey();
                                EventDataKey eventKey = new EventDataKey();
                                eventKey.LogicalID = dev.LogcalID;
                                eventKey.Ch = cch.Index;
                                eventKey.ID = msgInfo.CANID;
                                eventKey.Direction = GetDirection(fileInfo);
                                key.EventDataKey = eventKey;
                                key.CANSigKey = null;
                                key.ArxmlCANSigKey = null;
                                key.Index = paramOffset;
                                return key;
                            }

                            // パラメータ信号属性
                            minIndex = maxIndex;
                            // This coarse range starts right after the message block and spans 64
                            // slots per signal, inclusive at the top. With 3 signals in the
                            // example above it is 1032..1224. It only decides whether the signals
                            // are scanned; the exact match below uses each signal's own PrmOffset.
                            maxIndex = minIndex + prmSigOffset * msgInfo.SigList.Count;
                            if (index >= minIndex && index <= maxIndex)
                            {
                                foreach (CANSigInfo sigInfo in msgInfo.SigList.Values)
                                {
                                    // 信号属性検索
                                    minIndex = sigInfo.PrmOffset;
                                    maxIndex = minIndex + prmSigOffset;
                                    // minIndex and maxIndex are overwritten for each signal. They
                                    // are set again from msgInfo.PrmOffset at the top of each
                                    // message iteration, so the overwrite does not carry over to
                                    // the next message.
                                    if (index >= minIndex && index < maxIndex)
                                    {
                                        paramOffset = index - sigInfo.PrmOffset;
                                        int ret = UpdateSigParam(sigInfo, paramOffset, value);

                                        // A rejected offset ends the whole search with null; later
                                        // messages are not tried.
                                        if (ret < 0)
                                            return null;

                                        ParamObjectKey key = new ParamObjectKey();
                                        EventDataKey eventKey = new EventDataKey();
                                        eventKey.LogicalID = dev.LogcalID;
                                        eventKey.Ch = cch.Index;
                                        eventKey.ID = msgInfo.CANID;
                                        eventKey.Direction = GetDirection(fileInfo);
                                        key.EventDataKey = eventKey;

                                        // The signal fields are read after the update, so a
                                        // StartBit or multiplexer write is reflected in the
                                        // returned key.
                                        CANSigKey sigKey = new CANSigKey();
                                        sigKey.Label = sigInfo.SigDef.Label;
                                        sigKey.StartBit = sigInfo.SigDef.StartBit;
                                        sigKey.MultiplexerType = sigInfo.SigDef.MultiplexerType;
                                        sigKey.MultiplexValue = sigInfo.SigDef.MultiplexValue;

                                        key.CANSigKey = sigKey;
                                        key.ArxmlCANSigKey = null;
                                        key.Index = paramOffset;
                                        return key;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same range logic as SearchCANdbObject, one layer deeper: ranges belong to each
        /// PDU of each frame in the channel's ARXML list. The key's ID comes from the frame, so
        /// PDUs of the same frame report the same ID. Signal hits fill ArxmlCANSigKey and leave
        /// CANSigKey null.
        /// </summary>
        internal ParamObjectKey SearchArxmlObject(int index, double value, CANdbCfg candbcfg, int version)
        {
            int prmDef_MaxIndex = GetMsgParamCount(version);
            int prmSigOffset = 64;
            int minIndex = 0;
            int maxIndex = 0;

            if (candbcfg == null)
                return null;

            // CANメッセージ Arxml送信情報検索
            foreach (DevInfo dev in candbcfg.DevList)
            {
                foreach (CANChInfo cch in dev.CANChList.Values)
                {
                    foreach (ArxmlCANInfo arxmlInfo in cch.ArxmlList.Values)
                    {
                        foreach (ArxmlCANFrameInfo frameInfo in arxmlInfo.FrameList.Values)
                        {
                            foreach (ArxmlCANPduInfo pduInfo in frameInfo.PduList.Values)
                            {
                                int paramOffset = 0;

                                // パラメータメッセージ属性
                                minIndex = pduInfo.PrmOffset;
                                maxIndex = minIndex + prmDef_MaxIndex;
                                if (index >= minIndex && index < maxIndex)
                                {
                                    paramOffset = index - pduInfo.PrmOffset;
                                    UpdateFramePduParam(frameInfo, pduInfo, paramOffset, value);

                                    ParamObjectKey key = new ParamObjectKey();
                                    EventDataKey eventKey = new EventDataKey();
                                    eventKey.LogicalID = dev.LogcalID;
                                    eventKey.Ch = cch.Index;
                                    eventKey.ID = frameInfo.Id;
                                    eventKey.Direction = GetDirection(arxmlInfo);
                                    key.EventDataKey = eventKey;
                                    key.CANSigKey = null;
                                    key.ArxmlCANSigKey = null;
                                    key.Index = paramOffset;
                                    return key;
                                }

                                // パラメータ信号属性
                                minIndex = maxIndex;
                                maxIndex = minIndex + prmSigOffset * pduInfo.SigList.Count;
                                if (index >= minIndex && index <= maxIndex)
                                {
                                    foreach (ArxmlCANSigInfo sigInfo in pduInfo.SigList.Values)
                                    {
                                        // 信号属性検索
                                        minIndex = sigInfo.PrmOffset;
                                        maxIndex = minIndex + prmSigOffset;
                                        if (index >= minIndex && index < maxIndex)
                                        {
                                            paramOffset = index - sigInfo.PrmOffset;
                                            int ret = UpdateSigParam(sigInfo, paramOffset, value);

                                            if (ret < 0)
                                                return null;

                                            ParamObjectKey key = new ParamObjectKey();
                                            EventDataKey eventKey = new EventDataKey();
                                            eventKey.LogicalID = dev.LogcalID;
                                            eventKey.Ch = cch.Index;
                                            eventKey.ID = frameInfo.Id;
                                            eventKey.Direction = GetDirection(arxmlInfo);
                                            key.EventDataKey = eventKey;

                                            ArxmlCANSigKey sigKey = new ArxmlCANSigKey();
                                            sigKey.Name = sigInfo.Name;
                                            sigKey.StartBit = sigInfo.StartBit;
                                            sigKey.UpdateBit = sigInfo.UpdateBit;
                                            sigKey.GatewayId = sigInfo.GatewayId;

                                            key.CANSigKey = null;
                                            key.ArxmlCANSigKey = sigKey;
                                            key.Index = paramOffset;
                                            return key;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The Switch helpers are reached only through SetSwitch, after its Enable check. Each
        /// writes a literal switch value equal to the matching SWITCH_ constant and puts the switch
        /// entry last in its list.
        /// </summary>
        private void SwitchSignal(CANDBCommander commander, int prmOffset)
        {
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = 0;  // SWITCH_SIGNAL
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }

        /// <summary>
        /// Writes the manual value and selects SWITCH_MANUAL in one call. SwitchManualRaw differs
        /// only in the switch value 3.
        /// </summary>
        private void SwitchManual(CANDBCommander commander, int prmOffset, double manualValue)
        {
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam settingParam = new SimModelParam();
            settingParam.Index = prmOffset + 12 + CANDBPARAM_OFFSET;  // 12:手動設定値
            settingParam.Value = manualValue;
            paramList.Add(settingParam);

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = 1;  // SWITCH_MANUAL
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }

        /// <summary>
        /// Same as SwitchSignal except that it selects 2; no value slot is written.
        /// </summary>
        private void SwitchSignalRaw(CANDBCommander commander, int prmOffset)
        {
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = 2;  // SWITCH_SIGNAL_RAW
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }

        private void SwitchManualRaw(CANDBCommander commander, int prmOffset, double manualValue)
        {
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam settingParam = new SimModelParam();
            settingParam.Index = prmOffset + 12 + CANDBPARAM_OFFSET;  // 12:手動設定値
            settingParam.Value = manualValue;
            paramList.Add(settingParam);

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = 3;  // SWITCH_MANUAL_RAW
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }
        
        /// <summary>
        /// Sends three entries: the manual value in slot 12, the int operation as the slot 14
        /// value, and switch value 4.
        /// </summary>
        private void SwitchOperation(CANDBCommander commander, int prmOffset, double manualValue, int operation)
        {
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam settingParam = new SimModelParam();
            settingParam.Index = prmOffset + 12 + CANDBPARAM_OFFSET;  // 12:手動設定値
            settingParam.Value = manualValue;
            paramList.Add(settingParam);

            SimModelParam opParam = new SimModelParam();
            opParam.Index = prmOffset + 14 + CANDBPARAM_OFFSET;  // 14:演算値
            opParam.Value = operation;
            paramList.Add(opParam);

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = 4;  // SWITCH_OPERATION
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }

        /// <summary>
        /// The special value is stored relative to SWITCH_SPECIAL, so specialIndex 5 writes 0 and
        /// specialIndex 8 writes 3 to slot 15. The switch slot always gets SWITCH_SPECIAL itself.
        /// </summary>
        private void SwitchSpecial(CANDBCommander commander, int prmOffset, int specialIndex)
        {
            List<SimModelParam> paramList = new List<SimModelParam>();

            SimModelParam specialParam = new SimModelParam();
            specialParam.Index = prmOffset + 15 + CANDBPARAM_OFFSET;  // 15:Special設定値
            specialParam.Value = specialIndex - SWITCH_SPECIAL;
            paramList.Add(specialParam);

            SimModelParam switchParam = new SimModelParam();
            switchParam.Index = prmOffset + 13 + CANDBPARAM_OFFSET;  // 13:設定スイッチ
            switchParam.Value = SWITCH_SPECIAL;  // SWITCH_SPECIAL
            paramList.Add(switchParam);

            // パラメータ設定
            SetParam(commander, paramList);
        }

        /// <summary>
        /// Direction comes from the file name alone: only exactly "Tx" or "Rx" map to those
        /// directions, compared ordinally and case-sensitively. Any other name yields RxTxErr.
        /// </summary>
        private byte GetDirection(CANdbFileInfo fileInfo)
        {
            byte dir = (byte)(TxRxID.RxTxErr);
            if (fileInfo.FileName == "Tx")
            {
                dir = (byte)TxRxID.Tx;
            }
            else if (fileInfo.FileName == "Rx")
            {
                dir = (byte)TxRxID.Rx;
            }
            return dir;
        }

        private byte GetDirection(ArxmlCANInfo canInfo)
        {
            byte dir = (byte)(TxRxID.RxTxErr);
            if (canInfo.FileName == "Tx")
            {
                dir = (byte)TxRxID.Tx;
            }
            else if (canInfo.FileName == "Rx")
            {
                dir = (byte)TxRxID.Rx;
            }
            return dir;
        }

        /// <summary>
        /// Applies one message attribute, chosen by its offset within the message block. Offsets
        /// with no case are ignored without any signal to the caller, unlike in UpdateSigParam. A
        /// non-zero value turns a flag on. Integer fields come from casts of the double value.
        /// </summary>
        private void UpdateMsgParam(CANMsgInfo msgInfo, int index, double value)
        {
            switch (index)
            {
                case CANdbParam.IDX_FORMAT:
                    msgInfo.Format = (MsgIDFormat)value;
                    break;

                case CANdbParam.IDX_CANID:
                    msgInfo.CANID = (uint)value;
                    break;

                case CANdbParam.IDX_LENGTH:
                    // IDX_LENGTH takes a DLC code, not a byte count. The value is cast to byte
                    // first and then converted with ConvertDLCToLength.
                    msgInfo.Length = AttributeInfo.ConvertDLCToLength((byte)value);
                    break;

                case CANdbParam.IDX_CYCLETIME:
                    msgInfo.CycleTime = (uint)value;
                    break;

                case CANdbParam.IDX_USERCALCV:
                    if (value != 0) { msgInfo.UserDefCalcEnable = true; }
                    else { msgInfo.UserDefCalcEnable = false; }
                    break;

                case CANdbParam.IDX_TXEANABLE:
                    if (value != 0) { msgInfo.TxEnable = true; }
                    else { msgInfo.TxEnable = false; }
                    break;

                case CANdbParam.IDX_TXDELAY:
                    msgInfo.TxDelay = (int)value;
                    break;

            }
        }

        /// <summary>
        /// Uses the same offsets as UpdateMsgParam, split between the frame (format, ID, length)
        /// and the PDU (cycle time, flags, delay). A frame-level write changes the shared frame
        /// object. Unhandled offsets are ignored.
        /// </summary>
        private void UpdateFramePduParam(ArxmlCANFrameInfo frameInfo, ArxmlCANPduInfo pduInfo, int index, double value)
        {
            switch (index)
            {
                case CANdbParam.IDX_FORMAT:
                    frameInfo.Format = (MsgIDFormat)value;
                    break;

                case CANdbParam.IDX_CANID:
                    frameInfo.Id = (uint)value;
                    break;

                case CANdbParam.IDX_LENGTH:
                    frameInfo.Length = (uint)AttributeInfo.ConvertDLCToLength((byte)value);
                    break;

                case CANdbParam.IDX_CYCLETIME:
                    pduInfo.CycleTimeMs = (uint)value;
                    break;

                case CANdbParam.IDX_USERCALCV:
                    if (value != 0) { pduInfo.UserDefCalcEnable = true; }
                    else { pduInfo.UserDefCalcEnable = false; }
                    break;

                case CANdbParam.IDX_TXEANABLE:
                    if (value != 0) { pduInfo.TxEnable = true; }
                    else { pduInfo.TxEnable = false; }
                    break;

                case CANdbParam.IDX_TXDELAY:
                    pduInfo.TxDelay = (int)value;
                    break;

            }
        }

        /// <summary>
        /// Returns 0 when the offset names a handled attribute and -1 otherwise; the caller turns
        /// -1 into a null search result. The initial value, Min and Max are stored as strings
        /// through double.ToString(), which formats with the current culture.
        /// </summary>
        private int UpdateSigParam(CANSigInfo sigInfo, int index, double value)
        {
            int ret = 0;
            switch (index)
            {
                case CANdbParam.IDX_STARTBIT:
                    sigInfo.SigDef.StartBit = (ushort)value;
                    break;

                case CANdbParam.IDX_BITCOUNT:
                    sigInfo.SigDef.BitCount = (byte)value;
                    break;

                case CANdbParam.IDX_BYTEORDER:
                    sigInfo.SigDef.ByteOrder = (SigByteOrder)value;
                    break;


                case CANdbParam.IDX_VALUETYPE:
                    sigInfo.SigDef.ValueType = (SigValueType)value;
                    break;

                case CANdbParam.IDX_INITIALVALUE:
                    sigInfo.SigDef.DefaultValue = value.ToString();
                    break;

                case CANdbParam.IDX_MIN:
                    sigInfo.SigDef.Min = value.ToString();
                    break;

                case CANdbParam.IDX_MAX:
                    sigInfo.SigDef.Max = value.ToString();
                    break;

                case CANdbParam.IDX_MULTIPLEXERTYPE:
                    sigInfo.SigDef.MultiplexerType = (SigMultiplexerType)value;
                    break;

                case CANdbParam.IDX_MULTIPLEXERVALUE:
                    sigInfo.SigDef.MultiplexValue = (uint)value;
                    break;

                case CANdbParam.IDX_SIGUSERCALCV:
                    if (value != 0) { sigInfo.UserDefCalcEnable = true; }
                    else { sigInfo.UserDefCalcEnable = false; }
                    break;

                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// ARXML signals accept a smaller set: IDX_BITLENGTH takes the place of IDX_BITCOUNT, and
        /// there are no min, max or multiplexer cases. Those offsets return -1 here, which makes
        /// SearchArxmlObject return null.
        /// </summary>
        private int UpdateSigParam(ArxmlCANSigInfo sigInfo, int index, double value)
        {
            int ret = 0;
            switch (index)
            {
                case CANdbParam.IDX_STARTBIT:
                    sigInfo.StartBit = (uint)value;
                    break;

                case CANdbParam.IDX_BITLENGTH:
                    sigInfo.Length = (uint)value;
                    break;

                case CANdbParam.IDX_BYTEORDER:
                    sigInfo.ByteOrder = (SigByteOrder)value;
                    break;

                case CANdbParam.IDX_VALUETYPE:
                    sigInfo.ValueType = (SigValueType)value;
                    break;

                case CANdbParam.IDX_INITIALVALUE:
                    sigInfo.InitValue = value.ToString();
                    break;

                case CANdbParam.IDX_SIGUSERCALCV:
                    if (value != 0) { sigInfo.UserDefCalcEnable = true; }
                    else { sigInfo.UserDefCalcEnable = false; }
                    break;

                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Every version from 1 up returns 32 message slots. Version 0 or a negative version
        /// returns 0, so no index matches a message, and the signal range starts
        /// right at PrmOffset.
        /// </summary>
        private int GetMsgParamCount(int version)
        {
            int ret = 0;
            if (version == 1)
                ret = 32;
            else if (version >= 2)
                ret = 32;
            return ret;
        }
    }

    /// <summary>
    /// Identifies a search hit. EventDataKey names the message. On keys returned by the searches, a
    /// signal hit fills exactly one of CANSigKey or ArxmlCANSigKey and leaves the other null. Index
    /// is the offset within the matched block.
    /// </summary>
    internal class ParamObjectKey
    {
        private EventDataKey eventDataKey;
        private CANSigKey canSigKey;
        private ArxmlCANSigKey arxmlCanSigKey;
        private int prmIndex;

        internal EventDataKey EventDataKey
        {
            get { return this.eventDataKey; }
            set { this.eventDataKey = value; }
        }

        internal CANSigKey CANSigKey
        {
            get { return this.canSigKey; }
            set { this.canSigKey = value; }
        }

        internal ArxmlCANSigKey ArxmlCANSigKey
        {
            get { return this.arxmlCanSigKey; }
            set { this.arxmlCanSigKey = value; }
        }
        internal int Index
        {
            get { return this.prmIndex; }
            set { this.prmIndex = value; }
        }

        /// <summary>
        /// Default construction leaves every sub-key non-null with zeroed IDs. The search methods
        /// then replace EventDataKey and set the unused signal keys to null.
        /// </summary>
        internal ParamObjectKey()
        {
            this.eventDataKey = new EventDataKey();
            this.eventDataKey.LogicalID = 0;
            this.eventDataKey.Ch = 0;
            this.eventDataKey.ID = 0;
            this.eventDataKey.Direction = 0;
            this.canSigKey = new CANSigKey();
            this.arxmlCanSigKey = new ArxmlCANSigKey();
            this.prmIndex = 0;
        }

        /// <summary>
        /// This overload stores the given keys as passed and leaves ArxmlCANSigKey null.
        /// </summary>
        internal ParamObjectKey(EventDataKey key1, CANSigKey key2, int index)
        {
            this.eventDataKey = key1;
            this.canSigKey = key2;
            this.prmIndex = index;
        }
    }
}

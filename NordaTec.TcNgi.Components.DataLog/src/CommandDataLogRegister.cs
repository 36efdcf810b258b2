/*
 * Registers a new data log from a DataLogSetting. PreProcess sizes the whole setting and
 * serializes it into one binary message, and OnReceive takes the log id that comes back. LogId
 * stays -1 unless the acknowledgement has AckId 1, so it serves as the success indicator in place
 * of a status field. GetComSize and createComMessage must agree on the layout, because the buffer
 * is allocated from the first and filled by the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class CommandDataLogRegister : Core.CommandBase
    {
        private int logId;
        private DataLogSetting setting;

        internal CommandDataLogRegister(DataLogSetting setting) : base(0x00000401)
        {
            // -1 marks a registration that has not been confirmed.
            this.logId = -1;
            this.setting = setting;
        }

        public override void PreProcess()
        {

            this.Packet.ComHeader.ComId = this.CommandId;
            this.Packet.ComHeader.ComSize = this.GetComSize();
            this.Packet.ComMessage = this.createComMessage();

            return;
        }

        public override void OnReceive()
        {
                if (Packet.AckHeader.AckId == 1)
                {
                    this.logId = BitConverter.ToInt32(this.Packet.AckMessage, 0);
                }
            }

        internal int LogId
            { get { return this.logId; } }

        /// <summary>
        /// The size grows by 8 bytes per logged item on top of a fixed 84 bytes. For example, 2
        /// items give 4 + 16 + 24 + 20 + 20 + 4 + 8 + 4 = 100.
        /// </summary>
        private int GetComSize()
        {
            return 4
                        + 8*this.setting.ItemList.Count
                        + 24
                        + 20
                        + 20
                        + 4
                        + 8
                        + 4;
        }

        /// <summary>
        /// Writes each field in host byte order through BitConverter and advances the offset after
        /// each one. The written fields take 80 fixed bytes plus 8 per item, so the last 4 bytes of
        /// the buffer sized by GetComSize stay zero.
        /// </summary>
        private byte[] createComMessage()
        {
            byte[] comMessage = new byte[GetComSize()];
            int offset = 0;

            // The item count comes first, so the receiver knows how many 8-byte item entries
            // follow.
            BitConverter.GetBytes(this.setting.ItemList.Count).CopyTo(comMessage, offset);
            offset = 4;
            for (int index = 0; index < this.setting.ItemList.Count; index++)
            {
                // Each item is its attribute as a 4-byte int, then its 4-byte data index.
                BitConverter.GetBytes((int)this.setting.ItemList[index].DataAttribute).CopyTo(comMessage, offset); offset += 4;
                BitConverter.GetBytes(this.setting.ItemList[index].DataIndex).CopyTo(comMessage, offset); offset += 4;
            }

            // The interval takes 8 bytes, unlike the 4-byte fields around it.
            BitConverter.GetBytes(this.setting.LoggingCondition.Interval).CopyTo(comMessage, offset); offset += 8;
            // One 4-byte count follows: UpdateCount in LoggingCount mode, otherwise UpdateTime
            // divided by Interval and cast to uint; for example, UpdateTime 1000 with Interval 100
            // sends 10.
            BitConverter.GetBytes(
                this.setting.LoggingCondition.UpdateMode == UpdateMode.LoggingCount ?
                this.setting.LoggingCondition.UpdateCount : (uint)(this.setting.LoggingCondition.UpdateTime/this.setting.LoggingCondition.Interval)).CopyTo(comMessage, offset); offset += 4;
            
            // Start block, 32 bytes: mode, trigger attribute, trigger index, an 8-byte level,
            // slope, pre-trigger count and repeat count.
            BitConverter.GetBytes((int)this.setting.StartCondition.StartMode).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes((int)this.setting.StartCondition.LevelTrigger.DataAttribute).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StartCondition.LevelTrigger.DataIndex).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StartCondition.LevelTrigger.Level).CopyTo(comMessage, offset); offset += 8;
            BitConverter.GetBytes((int)this.setting.StartCondition.LevelTrigger.Slope).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StartCondition.PreTriggerCount).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StartCondition.RepeatCount).CopyTo(comMessage, offset); offset += 4;

            // The stop block repeats the start block's trigger layout, then ends with the
            // save-point and save-time triggers, also 32 bytes in total.
            BitConverter.GetBytes((int)this.setting.StopCondition.StopMode).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes((int)this.setting.StopCondition.LevelTrigger.DataAttribute).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StopCondition.LevelTrigger.DataIndex).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StopCondition.LevelTrigger.Level).CopyTo(comMessage, offset); offset += 8;
            BitConverter.GetBytes((int)this.setting.StopCondition.LevelTrigger.Slope).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StopCondition.SavePointTrigger).CopyTo(comMessage, offset); offset += 4;
            BitConverter.GetBytes(this.setting.StopCondition.SaveTimeTrigger).CopyTo(comMessage, offset); offset += 4;

            return comMessage;
        }
    }
}

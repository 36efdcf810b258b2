/*
 * Carries the four values that identify a signal within a message: label, start bit, multiplexer
 * type and multiplex value. It has no Equals or GetHashCode override, so dictionaries match keys
 * by value only through CANSigComparer. Clone returns an independent key with the same four
 * values.
 */
using System;
using NordaTec.TcNgi.Components.DbcFileAccessor;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // CAN信号を特定するためのキー情報
    public class CANSigKey : ICloneable
    {
        private string label = "";
        private ushort startBit;
        private SigMultiplexerType multiplexerType;
        private uint multiplexValue;

        public string Label
        {
            set { label = value; }
            get { return label; }
        }

        public ushort StartBit
        {
            set { startBit = value; }
            get { return startBit; }
        }

        public SigMultiplexerType MultiplexerType
        {
            set { multiplexerType = value; }
            get { return multiplexerType; }
        }

        public uint MultiplexValue
        {
            set { multiplexValue = value; }
            get { return multiplexValue; }
        }

        public CANSigKey()
        {
        }

        public CANSigKey(string newLabel, ushort newStartBit, SigMultiplexerType newMultiplexerType, uint newMultiplexValue)
        {
            label = newLabel;
            startBit = newStartBit;
            multiplexerType = newMultiplexerType;
            multiplexValue = newMultiplexValue;
        }

        /// <summary>
        /// CANSigInfo.SigKey returns a reused instance that changes in place, so this copy is how a
        /// fixed snapshot is taken, as CANSigInfo's copy constructor does.
        /// </summary>
        public object Clone()
        {
            CANSigKey clone = new CANSigKey();
            clone.Label = this.Label;
            clone.StartBit = this.StartBit;
            clone.MultiplexerType = this.MultiplexerType;
            clone.MultiplexValue = this.MultiplexValue;
            return clone;
        }
    }
}

/*
 * Lets a Dictionary match CANSigKey instances by value: two keys are equal when label, start bit,
 * multiplexer type and multiplex value all agree. The hash is built from the same four values.
 */
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
    // ディクショナリに CANSigKey をキーにする際のカスタム Comparer
    public class CANSigComparer : IEqualityComparer<CANSigKey>
    {
        public bool Equals(CANSigKey x, CANSigKey y)
        {
            // Label, startBit, multiplexerType, multiplexValue を比較させる

            if (x.Label != y.Label)
            {
                return false;
            }
            if (x.StartBit != y.StartBit)
            {
                return false;
            }
            if (x.MultiplexerType != y.MultiplexerType)
            {
                return false;
            }
            if (x.MultiplexValue != y.MultiplexValue)
            {
                return false;
            }
            return true;
        }

        public int GetHashCode(CANSigKey obj)
        {
            // The "-" separators keep label "A1" with start bit 2 ("A1-2-...") apart from label
            // "A" with start bit 12 ("A-12-...").
            return (obj.Label + "-" +
                    obj.StartBit.ToString() + "-" +
                    obj.MultiplexerType.ToString() + "-" +
                    obj.MultiplexValue.ToString()).GetHashCode();
        }
    }
}

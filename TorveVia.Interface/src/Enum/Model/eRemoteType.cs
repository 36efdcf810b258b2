using System;

namespace TorveVia.Interface.Enum.Model
{
    /// <summary>
    /// Each type uses its own bit, so values can be combined with bitwise OR and tested with AND.
    /// </summary>
    public enum eRemoteType
    {
        None = 0,
        Signal = 0b_0001,
        Parameter = 0b_0010,
        SystemGet = 0b_0100,
        SystemSet = 0b_1000,

        // the names the model info uses: system signals are read, system parameters are set
        NONE = None,
        SIGNAL = Signal,
        PARAMETER = Parameter,
        SYSTEMSIGNAL = SystemGet,
        SYSTEMPARAMETER = SystemSet
    }
}

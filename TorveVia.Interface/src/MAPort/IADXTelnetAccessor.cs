using System.Threading;
using TorveVia.Interface.Enum;

namespace TorveVia.Interface.MAPort
{
    public delegate void ConfirmSaveTargetInfoEventHandler(SaveTargetInfoErrorCode errorCode);

    /// <summary>
    /// The telnet side of the target: saving its information and checking how the model ended.
    /// </summary>
    public interface IADXTelnetAccessor
    {
        /// <summary>
        /// Returns the folder the information was saved to, or an empty string.
        /// </summary>
        string SaveTargetInfo(SaveTargetInfoMode mode, CancellationToken token);

        bool CheckModelInvalidTermination();
    }
}

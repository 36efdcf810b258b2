namespace TorveVia.Interface.Enum.DirXfer
{
    /// <summary>
    /// Error is negative so any value below zero means failure.
    /// </summary>
    public enum TransferStatusEnum
    {
        Error = -1,
        OK = 0,
        Busy = 1,

        // names the port and the driver use: Pass while the transfer runs, then Success or Failed
        Pass = Busy,
        Success = OK,
        Failed = Error,
        Completed = OK
    }
}

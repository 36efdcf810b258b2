namespace TorveVia.Interface.Enum
{
    /// <summary>
    /// When the target information (version, logs, signal and parameter info) is saved.
    /// </summary>
    public enum SaveTargetInfoMode
    {
        Both,
        OnlyWhenModelLoaded,
        Disconnect,
        SaveSignalParameterInfo
    }

    /// <summary>
    /// Outcome reported to the user after the target information was saved.
    /// </summary>
    public enum SaveTargetInfoErrorCode
    {
        None,
        Done,
        ConnectHResultNotZero,
        InvalidTermination,
        ADXModelInvalidTerminated,
        ConfirmSaveTargetInfoError
    }
}

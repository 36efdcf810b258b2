namespace TorveVia.Interface.Enum
{
    /// <summary>
    /// When the target information (version, logs, signal and parameter info) is saved.
    /// </summary>
    public enum SaveTargetInfoMode
    {
        Both,
        OnlyWhenModelLoaded,
        /// <summary>The save made when the driver disconnects: only a loaded model has information to save.</summary>
        Disconnect = OnlyWhenModelLoaded,
        /// <summary>The save the user asks for: whatever state the target is in.</summary>
        SaveSignalParameterInfo = Both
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

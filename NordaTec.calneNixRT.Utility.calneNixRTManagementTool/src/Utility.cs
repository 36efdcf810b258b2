/*
 * Defines the connection states a target can be in, plus the delegate signatures for handlers that
 * take a sender and either target-status or log-message event arguments.
 */
using System;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// Connection state of a target; NULL is the state before any is set.
    /// </summary>
    public enum eTargetStatus
    {
        NULL,
        Disconnect,
        Connect,
        ModelLoad,
        Warning,
        Error
    }

    public delegate void ChangeTargetStatus_EventHandler(Object sender, ChangeTargetStatusEventArgs e);

    public delegate void SetLogMessage_EventHandler(Object sender, SetLogMessageEventArgs e);
}

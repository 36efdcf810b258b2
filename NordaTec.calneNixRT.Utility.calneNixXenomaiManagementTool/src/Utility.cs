/*
 * Declares the delegate types that Target uses for its status-change and log events.
 */
using System;

namespace NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool
{
    public delegate void ChangeTargetStatus_EventHandler(Object sender, ChangeTargetStatusEventArgs e);

    public delegate void SetLogMessage_EventHandler(Object sender, SetLogMessageEventArgs e);
}

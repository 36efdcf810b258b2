/*
 * Define the payloads App relays from each Target: a log text, and a target index paired with an
 * eTargetStatus that holds NULL until the constructor assigns it.
 */
using System;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    public class SetLogMessageEventArgs : EventArgs
    {
        public string LogMessage = "";
        
        public SetLogMessageEventArgs(string logMessage)
        {
            LogMessage = logMessage;
        }
    }

    public class ChangeTargetStatusEventArgs : EventArgs
    {
        public Int32 Index;
        public eTargetStatus Status = eTargetStatus.NULL;

        public ChangeTargetStatusEventArgs(Int32 index, eTargetStatus status)
        {
            Index = index;
            Status = status;
        }
    }
}

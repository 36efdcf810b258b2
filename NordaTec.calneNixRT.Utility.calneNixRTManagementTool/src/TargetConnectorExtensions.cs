/*
 * Wraps TargetConnector calls that fill a list passed by ref, so callers can use out variables
 * instead. Each wrapper creates an empty list, passes it in, and returns the connector's bool
 * unchanged.
 */
using System.Collections.Generic;
using NordaTec.AD_XPRTS.Utility;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    /// <summary>
    /// The forms of the TargetConnector calls that hand back a fresh result list.
    /// </summary>
    public static class TargetConnectorExtensions
    {
        public static bool SendCommand(this TargetConnector connector, string command, out List<string> listRetMessage)
        {
            // A ref argument must already be assigned. A fresh list on each call means results
            // never pile up in a list the caller reused.
            listRetMessage = new List<string>();
            return connector.SendCommand(command, ref listRetMessage);
        }

        public static bool SendCommandForIsRunningProject(this TargetConnector connector, string projectName, out List<string> listRetMessage)
        {
            listRetMessage = new List<string>();
            return connector.SendCommandForIsRunningProject(projectName, ref listRetMessage);
        }

        public static bool SendCommandForRunningProject(this TargetConnector connector, List<string> projectList, out int runningProjectID, out List<string> listRetMessage)
        {
            listRetMessage = new List<string>();
            // runningProjectID is passed straight through as an out argument; only the message
            // list is created here.
            return connector.SendCommandForRunningProject(projectList, out runningProjectID, ref listRetMessage);
        }
    }
}

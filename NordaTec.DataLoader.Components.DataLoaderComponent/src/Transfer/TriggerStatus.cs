/*
 * Holds trigger flags derived by GetTriggerStatus from the native start and stop arm states of one
 * user.
 */
namespace NordaTec.DataLoader.Components.DataLoaderComponent.Transfer
{
    internal class TriggerStatus
    {
        internal bool StartTriggered { get; set; }
        internal bool StopTriggered { get; set; }
        internal bool StartTrigTimeout { get; set; }
        internal bool StopTrigTimeout { get; set; } 
        internal bool StopBySpecificatedTime { get; set; }
    }
}

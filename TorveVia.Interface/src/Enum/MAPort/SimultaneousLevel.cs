/*
 * Two synchronisation levels; eTASK_CYCLE_SYNC implicitly takes the value 1.
 */
namespace TorveVia.Interface.Enum.MAPort
{
    public enum SimultaneousLevel : int
    {
        eSIMULATION_STEP_SYNC = 0,
        eTASK_CYCLE_SYNC
    }
}

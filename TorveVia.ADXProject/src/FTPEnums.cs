/*
 * Two-state enums for FTP login status and transfer activity.
 */
namespace TorveVia.ADXProject
{
    public enum FTPConnectStatus
    {
        LOGOUT, LOGIN
    }
    public enum FTPTransferStatus
    {
        IDLE, SEND
    }
}

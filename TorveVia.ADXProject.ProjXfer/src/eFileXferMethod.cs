/*
 * Enum selecting how files are transferred: FTP, Samba or none.
 */
namespace TorveVia.ADXProject.ProjXfer
{
	public enum eFileXferMethod : int
	{
		FXM_Ftp = 0,
		FXM_Samba = 1,
		FXM_None = 2
	}
}

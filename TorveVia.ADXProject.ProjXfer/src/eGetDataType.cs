/*
 * Enum choosing integer (0) or string (1) as the data type.
 */
namespace TorveVia.ADXProject.ProjXfer
{
	public enum eGetDataType : int
	{
		vbInteger = 0,
		vbString = 1
	}
}

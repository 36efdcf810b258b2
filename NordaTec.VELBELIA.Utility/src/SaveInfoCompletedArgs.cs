/*
 * Carries the SaveInfo worker's outcome; a fresh instance means failure with an empty message and
 * file name.
 */
namespace NordaTec.VELBELIA.Utility
{
	// SaveInfo時の戻り値を格納
	public class SaveInfoCompletedArgs
	{
		public bool success;
		public string errorMessage;
		public string fileName;

		public SaveInfoCompletedArgs()
		{
			success = false;
			errorMessage = "";
			fileName = "";
		}
	}
}

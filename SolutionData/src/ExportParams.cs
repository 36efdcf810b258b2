/*
 * Carries a temporary file path, remote folder and solution item for an export.
 */
namespace SolutionData
{
	public class ExportParams
	{
		public string TempFilePath;
		public string RemoteFolder;
		public SolutionItem Item;
	}
}

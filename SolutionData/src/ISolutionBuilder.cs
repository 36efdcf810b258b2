/*
 * Callback contract for registering one editor per AddEditor call.
 */
namespace SolutionData
{
	public interface ISolutionBuilder
	{
		void AddEditor(
			string ID, ISolutionCollection Collection, object PredefinedTileBarItem, object HandlerOrType,
			DeviceSelector sel);
	}
}

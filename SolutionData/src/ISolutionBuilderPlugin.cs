/*
 * Plugin contract: adds editors, reads or writes solution data, reports unsaved state.
 */
namespace SolutionData
{
	public interface ISolutionBuilderPlugin
	{
		void AddEditors(ISolutionBuilder sb);

		bool ReadWrite(bool Read, string SolutionDir);

		bool IsDirty();
	}
}

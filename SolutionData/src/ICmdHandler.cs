/*
 * Contract for receiving a named command with an untyped payload.
 */
namespace SolutionData
{
	public interface ICmdHandler
	{
		void HandleCmd(string Cmd, object Data);
	}
}

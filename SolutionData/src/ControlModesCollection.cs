/*
 * Declares the collection of control-mode files, built on the single file name "mode.lst", with
 * "NewMode" as the default name for new items.
 */
using Console;
using Console.Shared;


namespace SolutionData
{
	#region [ ControlModesCollection ]

	public class ControlModesCollection : SolutionFileCollection<ControlModes>
	{
		public ControlModesCollection()
			: base("", "mode.lst", "NewMode", false, false, false, false, false, -1, false, int.MaxValue)
		{
		}

	}

	#endregion

}

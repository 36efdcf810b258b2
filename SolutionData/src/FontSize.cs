namespace SolutionData
{
	/// <summary>
	/// Values run from largest to smallest, so xlarge is zero.
	/// </summary>
	public enum FontSize
	{
		xlarge,
		large,
		normal,
		small,
		// names the option page rows (SolutionEditors.OptionPageItem) use
		Small = small,
		Larger = large,
		Largest = xlarge
	}
}

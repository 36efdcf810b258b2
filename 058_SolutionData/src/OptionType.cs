namespace SolutionData
{
	/// <summary>
	/// Kinds of editor an option can be shown with; values follow declaration order from zero.
	/// </summary>
	public enum OptionType
	{
		EDIT,
		NUM,
		PKL,
		COMBO,
		CHANNEL,
		CHECKBOX,
		FILE,
		FOLDER,
		LINK,
		IPADDRESS,
		SPIN,
		RADIO,
		SLIDER,
		ONOFF,
		IMAGE,
		TEXT,
		CMD,
		TDADDIN_FUNC
	}
}

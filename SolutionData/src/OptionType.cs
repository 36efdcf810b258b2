/*
 * Kinds of option page controls; the upper-case members take implicit values counting up from
 * zero.
 */
namespace SolutionData
{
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
		TDADDIN_FUNC,
		// names the option page rows (SolutionEditors.OptionPageItem) use
		CheckBox = CHECKBOX,
		/// <summary>
		/// Each alias shares its value with an upper-case member, so a switch cannot have case
		/// labels for both.
		/// </summary>
		FileName = FILE,
		Folder = FOLDER,
		Channel = CHANNEL,
		Picklist = PKL,
		ComboBox = COMBO,
		LinkLabel = LINK,
		SpinEdit = SPIN,
		RadioButton = RADIO,
		SliderControl = SLIDER,
		ToggleSwitch = ONOFF,
		Picture = IMAGE,
		Button = CMD,
		Button_DLL_Function1 = TDADDIN_FUNC,
		/// <summary>
		/// Because values repeat, ToString on any of these values may return either the alias or
		/// the upper-case name.
		/// </summary>
		MetaData = IPADDRESS,
		Separator = TEXT
	}
}

namespace TORSANOR
{
	/// <summary>
	/// Commands of the HTML help viewer (TORSANORUtil.HtmlHelpW).
	/// </summary>
	public class WinHtmlHelp
	{
		public class Constants
		{
			public enum Enum_Control : uint
			{
				HH_DISPLAY_TOPIC = 0x0000,
			}
		}
	}
}

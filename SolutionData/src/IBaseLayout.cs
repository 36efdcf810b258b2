/*
 * Contract for a layout tied to a LayoutForm: it exposes its XML node and a Fixup step that takes
 * a change list and a PropertyManager.
 */
namespace SolutionData
{
	using System.Collections.Generic;
	using System.Xml;

	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;

	using Console;
	using Console.Shared;

	public interface IBaseLayout
	{
		LayoutForm Form { get; set; }
		XmlNode Xml { get; }
		void Fixup(List<string> Changes, PropertyManager pm);
	}
}

/*
 * Reads Event, Command and CommandArgs child elements (missing ones become empty). It returns true
 * only for an AFTERSAVE EXE action with arguments, ignoring case.
 */
using Console.Shared;
using System.Xml;

namespace SolutionData
{
	public class SBAction
	{
		public string Event;
		public string Command;
		public string CommandArgs;

		public bool ReadXml( XmlNode node )
		{
			Event = node.ReadChildElement( "Event", "" );
			Command = node.ReadChildElement( "Command", "" );
			CommandArgs = node.ReadChildElement( "CommandArgs", "" );

			return ( string.Compare( Event, "AFTERSAVE", true ) == 0
				  && string.Compare( Command, "EXE", true ) == 0
				  && !string.IsNullOrEmpty( CommandArgs ) );
		}
	}
}

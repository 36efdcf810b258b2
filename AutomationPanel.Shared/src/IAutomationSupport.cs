/*
 * Gives an object an APID string with localized property-grid text and a parent of the same
 * interface, so objects can form a chain.
 */
using System;
using System.Windows.Forms.Design;

namespace Console.Shared
{
    public interface IAutomationSupport
    {
        [DisplayNameLocalized(typeof(Resources), "APID"), DescriptionLocalized(typeof(Resources), "APID_DESC"), ConsoleBrowsable(true, false)]
        string APID { get; set; }

        IAutomationSupport AutomationParent { get; set; }
    }
}

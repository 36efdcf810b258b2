/*
 * Declares three read-write properties for implementers: the strings msg and id, and a
 * string-to-string dictionary d.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraWaitForm;
using DevExpress.LookAndFeel;

namespace Console
{
    public interface IPrompt3ButtonDlg
    {
        string msg { get; set; }
        System.Collections.Generic.Dictionary<string, string> d { get; set; }
        string id { get; set; }
    }
}

/*
 * Numbers icon categories: Other is -1, then Toolbar 0 and Toolbars 1.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Console.Shared
{
    public enum IconType
    {
        Other = -1,
        Toolbar = 0,
        Toolbars = 1
    }
}

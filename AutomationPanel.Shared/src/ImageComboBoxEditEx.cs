using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Console.Shared
{
}

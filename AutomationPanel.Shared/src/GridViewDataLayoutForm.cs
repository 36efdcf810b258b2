using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Console.Shared
{
}

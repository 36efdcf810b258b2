using DevExpress.XtraTreeList.Nodes;
using System;
using System.Windows.Forms;

namespace Console.Shared
{
}

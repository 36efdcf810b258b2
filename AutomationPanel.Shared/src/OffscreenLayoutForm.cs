using System;
using System.Windows.Forms;

namespace Console.Shared
{
}

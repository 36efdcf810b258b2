using System.Windows.Forms;

namespace SolutionBuilder
{
	internal static class FormExtensions
	{
		/// <summary>
		/// Brings a minimized window back to its normal size.
		/// </summary>
		public static void Restore(this Form f)
		{
			if (f.WindowState == FormWindowState.Minimized)
				f.WindowState = FormWindowState.Normal;
		}
	}
}

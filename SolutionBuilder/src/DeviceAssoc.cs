using DevExpress.XtraBars.Navigation;
using System.Windows.Forms;
using Console;
using DevExpress.XtraEditors;

namespace SolutionBuilder
{
	/// <summary>
	/// Help tie device backends to device classes
	/// </summary>
	public class DeviceAssoc
	{
		public string DeviceClass;
		public TileBarItem TileBarItem;

		/// <summary>
		/// Links one tile to a device class name; the tile comes first here.
		/// </summary>
		public DeviceAssoc(TileBarItem tbi, string DeviceClass)
		{
			TileBarItem = tbi;
			this.DeviceClass = DeviceClass;
		}
	}
}

using TorveVia.ADXProject.DirXfer;
using TorveVia.ADXProject.ProjXfer;
using TorveVia.Interface.Common;
using TorveVia.Interface.MAPort;

namespace TorveVia.ADXProject
{
	/// <summary>
	/// Hands the project transfer and the folder transfer of this library to the port and the
	/// driver, which know them only by their interfaces.
	/// </summary>
	public static class Factory
	{
		public static IADXRemoteManipulator CreateRemoteManipulator(ILog log)
		{
			return new RemoteManipulator(log);
		}

		public static IDirXferManager CreateDirXferManager(ILog log)
		{
			return new DirXferManager(log);
		}
	}
}

/*
 * Holds per-system settings as four read-write properties with no validation: a system index, a
 * folder name, an IP address and a computer name. Unset strings stay null.
 */
namespace TorveVia.ADXProject.ProjXfer 
{
    // cVCNADXSysInfo
    
    public class cVCNADXSysInfo
	{
		private int m_lSystemIndex;
		private string m_bsAD5430FolderNameNew;
		private string m_bsIPAddress;
		private string m_bsComputerName;
		
		public int SystemIndex
		{
			get { return m_lSystemIndex; }
			set { m_lSystemIndex = value; }
		}
		
		public string AD5430FolderNameNew
		{
			get { return m_bsAD5430FolderNameNew; }
			set { m_bsAD5430FolderNameNew = value; }
		}

		public string IPAddress
		{
			get { return m_bsIPAddress; }
			set { m_bsIPAddress = value; }
		}

		public string ComputerName
		{
			get { return m_bsComputerName; }
			set { m_bsComputerName = value; }
		}
	}
}

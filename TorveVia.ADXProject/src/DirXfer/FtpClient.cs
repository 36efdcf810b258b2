using System;
using System.IO;
using System.Net;

namespace TorveVia.ADXProject.DirXfer
{
	/// <summary>
	/// FTP access to the target for the folder transfer: one host per connection, anonymous,
	/// binary unless ASCII is asked for. Put returns false on failure; MakeDirectory throws.
	/// </summary>
	internal class FtpClient
	{
		private string m_host;
		private bool m_passive;

		public bool Connect(string hostName, bool passive)
		{
			m_host = hostName;
			m_passive = passive;
			try
			{
				using (CreateRequest("/", WebRequestMethods.Ftp.PrintWorkingDirectory, true).GetResponse())
				{
				}
				return true;
			}
			catch (Exception)
			{
				m_host = null;
				return false;
			}
		}

		public void Disconnect()
		{
			m_host = null;
		}

		public void MakeDirectory(string remotePath)
		{
			using (CreateRequest(remotePath, WebRequestMethods.Ftp.MakeDirectory, true).GetResponse())
			{
			}
		}

		public bool Put(string localPath, string remotePath, bool isASCII)
		{
			if (m_host == null)
			{
				return false;
			}
			try
			{
				FtpWebRequest request = CreateRequest(remotePath, WebRequestMethods.Ftp.UploadFile, !isASCII);
				byte[] data = File.ReadAllBytes(localPath);
				request.ContentLength = data.Length;
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}
				using (request.GetResponse())
				{
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private FtpWebRequest CreateRequest(string remotePath, string method, bool binary)
		{
			// an absolute target path starts at the root, not at the login folder
			string path = remotePath.StartsWith("/") ? "%2F" + remotePath.TrimStart('/') : remotePath;
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + m_host + "/" + path);
			request.Method = method;
			request.UseBinary = binary;
			request.UsePassive = m_passive;
			request.KeepAlive = false;
			return request;
		}
	}
}

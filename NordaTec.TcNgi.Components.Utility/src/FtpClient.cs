/*
 * Wraps FtpWebRequest to copy one whole file to or from the FTP server at the given address, with
 * one request and one connection per call.
 */
using System;
using System.IO;
using System.Net;

namespace NordaTec.TcNgi.Components.Utility
{
    /// <summary>
    /// FTP transfer of single files to and from the target (binary, passive).
    /// The methods return 0 on success and -1 on failure.
    /// </summary>
    internal class FtpClient
    {
        private IPAddress address;

        public FtpClient(IPAddress address)
        {
            this.address = address;
        }

        public int UploadFile(string localPath, string remotePath)
        {
            try
            {
                // The whole local file is read into memory and sent in one write, with
                // ContentLength set to its size.
                FtpWebRequest request = CreateRequest(remotePath, WebRequestMethods.Ftp.UploadFile);
                byte[] data = File.ReadAllBytes(localPath);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                // GetResponse completes the upload and throws if the server reports a failure, so
                // a rejected transfer also ends as -1.
                using (request.GetResponse())
                {
                }
                return 0;
            }
            catch (Exception)
            {
                // Any exception, whether a missing local file, a network error or a server error,
                // is reported only as -1.
                return -1;
            }
        }

        public int DownloadFile(string localPath, string remotePath)
        {
            try
            {
                FtpWebRequest request = CreateRequest(remotePath, WebRequestMethods.Ftp.DownloadFile);
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream file = new FileStream(localPath, FileMode.Create))
                {
                    stream.CopyTo(file);
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        private FtpWebRequest CreateRequest(string remotePath, string method)
        {
            // An absolute target path is kept absolute ("%2F" marks the root for FtpWebRequest).
            string path = remotePath.StartsWith("/") ? "%2F" + remotePath.TrimStart('/') : remotePath;
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + address + "/" + path);
            request.Method = method;
            request.UseBinary = true;
            request.UsePassive = true;
            // KeepAlive false closes the control connection after each request instead of reusing
            // it.
            request.KeepAlive = false;
            return request;
        }
    }
}

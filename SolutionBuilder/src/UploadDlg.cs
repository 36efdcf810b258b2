using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using SolutionData;
using Console;
using Console.Shared;

namespace SolutionBuilder
{
	/// <summary>
	/// Upload a solution file to LabCentral UploadFile webservice
	/// </summary>
	internal class UploadDlg : WorkerDlg
	{
		/// <summary>
		/// Empty until DoWork runs, then either the success text or the message of the exception
		/// that stopped the upload.
		/// </summary>
		public string Message
		{
			get { return _Message; }
		}

		public UploadDlg(SolutionFile sf, string Comment, bool bPublishAsPartTemplate)
		{
			_sf = sf;
			// Comment must not be null, since Trim is called on it directly.
			_Comment = Comment.Trim();	// Trim whitespace from Comment
			_FileName = Path.GetFileName(_sf.RelativeFilePath);
			_bPublishAsPartTemplate = bPublishAsPartTemplate;

			Caption = string.Format(Resources.EXPORT_TO_LABCENTRAL_UPLOADING, _FileName);
		}

		// Worker Function
		public override void DoWork()
		{
			// GetTempFileName creates an empty file with a unique name. Deleting it and reusing
			// that name as a folder gives a unique directory, so the upload keeps the solution's
			// own file name.
			string tmpFilename = Path.GetTempFileName();
			_Message = "";
			try
			{
				File.Delete(tmpFilename);
				tmpFilename = Path.Combine(tmpFilename, _FileName);

				// Create the temp folder.
				System.IO.Directory.CreateDirectory(
					System.IO.Path.GetDirectoryName(tmpFilename));

				// Save solution file to temp file
				if (!_sf.Save(tmpFilename))
					throw new Exception(Resources.ERR_EXPORT_SAVE);

				// Let the solution and its contents do their thing with the temp exported file
				ExportParams ep = new ExportParams();
				ep.TempFilePath = tmpFilename;
				// Cleared so that PrepareForExport must supply the folder; if it is still empty,
				// the export counts as failed.
				ep.RemoteFolder = "";
				ep.Item = _sf;
				if (!_sf.PrepareForExport(ep) || (String.IsNullOrEmpty(ep.RemoteFolder)))
					throw new Exception(Resources.ERR_EXPORT_PREPARE);

				// Applied after PrepareForExport, so preparation must still succeed and give a
				// folder before this override.
				if (_bPublishAsPartTemplate)
				{
					ep.RemoteFolder = "PartTemplates";
				}

				// Upload the temp export file
				ulong ulRevision = 0;
				string sReply = "";
				if (!iCentralAPI.PutFile(ep.RemoteFolder, tmpFilename, ref ulRevision, ref sReply, _Comment, null, null))
					throw new Exception(Resources.ERR_EXPORT_PUTFILE);

				_Message = Resources.EXPORT_SUCCESS;
			}
			catch (Exception ex)
			{
				// Errors do not propagate; the caller learns the outcome only through Message.
				_Message = ex.Message;
			}
			finally
			{
				if (File.Exists(tmpFilename))
					File.Delete(tmpFilename);
			}
		}

		#region Local Functions
		SolutionFile _sf;
		string _Comment;
		string _FileName;
		string _Message;
		bool _bPublishAsPartTemplate;
		#endregion
	}
}

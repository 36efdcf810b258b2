/*
 * Static entry point for relay configuration files. Each method creates a new RelayCfgReader or
 * RelayCfgWriter and passes it the path together with FILE_VERSION, so reading and writing are
 * checked against the same version number. Read and ReadDevice let every exception reach the
 * caller. Write catches all exceptions, shows the message in an error dialog and returns -1.
 */
using System;
using System.Windows.Forms;


namespace NordaTec.TcNgi.Components.RelayCfgInfoFile
{
	public static class RelayCfgFile
	{
		private const string FILE_EXTENSION_NAME = ".relaycfg";
		private const string SAVE_FILE_EXTENSION_NAME = ".rlycfg";
		/// <summary>
		/// The version this code understands. The reader rejects an enabled file with a higher
		/// version and returns 1 for a file with a lower version.
		/// </summary>
		private const uint FILE_VERSION = 1;

		/// <summary>
		/// 読み込み可能なセットファイル拡張子を取得する
		/// </summary>
		public static string EXTENSION { get { return FILE_EXTENSION_NAME; } }

		/// <summary>
		/// 書き込み可能なセットファイル拡張子を取得する
		/// </summary>
		public static string SAVE_FILE_EXTENSION { get { return SAVE_FILE_EXTENSION_NAME; } }

		/// <summary>
		/// リレー構成情報ファイルを読み込む(例外をスローする)
		/// </summary>
		/// <param name="filePath">リレー構成情報ファイルパス</param>
		/// <param name="relayCfg">リレー構成情報オブジェクト</param>
		/// <returns>成功：0、旧バージョン：1</returns>
		public static int Read(string filePath, out RelayCfgInfo.RelayCfg relayCfg)
		{
			try
			{
				RelayCfgReader reader = new RelayCfgReader();
				return reader.Read(filePath, FILE_VERSION, out relayCfg);
			}
			catch (Exception ex)
			{
				// The out parameter must be assigned before the exception leaves the method, so a
				// caller never receives a partly read object.
				relayCfg = null;
				throw ex;
			}
		}

		/// <summary>
		/// リレー構成情報ファイルを読み込む(例外をスローする)
		/// </summary>
		/// <param name="filePath">リレー構成情報ファイルパス</param>
		/// <returns>リレー構成情報オブジェクト</returns>
		public static RelayCfgInfo.RelayCfg Read(string filePath)
		{
			try
			{
				RelayCfgReader reader = new RelayCfgReader();
				RelayCfgInfo.RelayCfg relayCfg;
				// The reader's 0/1 status is discarded, so callers of this overload cannot tell an
				// older file version from the current one.
				reader.Read(filePath, FILE_VERSION, out relayCfg);
				return relayCfg;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// リレーデバイス情報をリレー構成情報ファイルから読み込む(例外をスローする)
		/// </summary>
		/// <param name="filePath">リレー構成情報ファイルパス</param>
		/// <returns>リレーデバイス情報</returns>
		public static RelayCfgInfo.RelayCfg ReadDevice(string filePath)
		{
			try
			{
				RelayCfgReader reader = new RelayCfgReader();
				return reader.ReadDevice(filePath, FILE_VERSION);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	    #region リレー制御情報の書込メソッド

		/// <summary>
		/// リレー構成情報ファイルを書き込む(例外はスローされない)
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		/// <param name="relaycfg">リレー構成情報</param>
		/// <returns>成功：0、失敗：-1</returns>
		public static int Write(string filePath, RelayCfgInfo.RelayCfg relaycfg)
		{
			try
			{
				RelayCfgWriter writer = new RelayCfgWriter();
				return writer.Write(filePath, relaycfg, FILE_VERSION);
			}
			catch (Exception ex)
			{
				// The user learns of the failure through a modal dialog titled with the product
				// name, and the caller learns of it only through the -1.
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
		}
		#endregion
	}
}

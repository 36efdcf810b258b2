/*
 * Gathers file utilities: hashing a file to lowercase hex, reading INI values and making temporary
 * file names through kernel32 ANSI entry points, and a line-based XOR file format. The writer puts
 * down a 4-byte marker, then, for each line, a length XORed with a fixed mask followed by the
 * line's bytes each XORed with 156. It ends with the marker XORed with the mask. The reader
 * reverses this, or reads the file as plain lines when the marker is absent. Both use UTF-8 for
 * .py files and the system default encoding otherwise.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Console.Shared
{
	public static class FileHelper
	{
		public static bool GetHash<T>(string FilePath, ref string Hash) where T: HashAlgorithm
    {
				try
				{
					using (var fs = File.OpenRead(FilePath))
					{
            StringBuilder sb = new StringBuilder();
            // Reflection calls a public static parameterless Create that T itself declares, such
            // as SHA256.Create. Any failure, including a missing file or no such method, returns
            // false and leaves Hash unchanged.
            using (var alg = (T)typeof(T).GetMethod("Create", new Type[] { }).Invoke(null, null))
          {
						foreach (byte b in alg.ComputeHash(fs))
							sb.Append(b.ToString("x2"));
					} // using
            Hash = sb.ToString();
            return true;
				} // using fs
				} // try
				catch (Exception)
        {
          return false;
        }
		}

		#region External Access to INI file
		[DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringA")]
		static extern int _GetPrivateProfileString(
		[MarshalAs(UnmanagedType.LPStr)] string AppName,
		[MarshalAs(UnmanagedType.LPStr)] string KeyName,
		[MarshalAs(UnmanagedType.LPStr)] string Default,
		[MarshalAs(UnmanagedType.LPStr)] StringBuilder sb,
		int Capacity,
		[MarshalAs(UnmanagedType.LPStr)] string FilePath);

		[DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileStringA")]
		public static extern bool WritePrivateProfileString(
			[MarshalAs(UnmanagedType.LPStr)] string AppName,
			[MarshalAs(UnmanagedType.LPStr)] string KeyName,
			[MarshalAs(UnmanagedType.LPStr)] string Value,
			[MarshalAs(UnmanagedType.LPStr)] string FilePath);

		public static string GetPrivateProfileString(string AppName,
			string KeyName, string Default, string FilePath)
		{
			StringBuilder sb = new StringBuilder(256);

			// The API returns the number of characters copied, and Capacity - 1 means the value
			// was cut short. The buffer then grows by 256 and the call repeats. For example, a
			// 300-character value fills 255 of 256 and then fits in 512.
			while (_GetPrivateProfileString(AppName, KeyName, Default, sb, sb.Capacity, FilePath) >= (sb.Capacity - 1))
				sb.Capacity += 256;

			return sb.ToString();
		} // GetPrivateProfileString
    #endregion

    [DllImport("kernel32.dll", EntryPoint = "GetTempFileNameA")]
    static extern uint _GetTempFileName(
        [MarshalAs(UnmanagedType.LPStr)] string Path,
        [MarshalAs(UnmanagedType.LPStr)] string Prefix,
        uint Unique,
        [MarshalAs(UnmanagedType.LPStr)] StringBuilder sb);

    public static string GetTempFileName(string Path, string Prefix, uint Unique = 0, StringBuilder sb = null)
    {
        if (sb == null)
            sb = new StringBuilder(260);

        // With Unique 0 the API creates the empty file to make sure the name is unique. The name
        // is read back from sb, which holds 260 characters by default.
        _GetTempFileName(Path, Prefix, Unique, sb);
        return sb.ToString();
    }

    #region FUP Files

    public static bool MatchExtension(string path, string extension)
    {
        var pyFileExtension = Path.GetExtension(path);
        var result = false;

        if (pyFileExtension != null)
        {
            result = pyFileExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase);
        }

        return result;
    }

    #region Read and Save To File Encrypted
    public static string[] GetFileLinesEncrypted(string strFile, Encoding encoding = null)
    {
        int EncryptIdentifier = Convert.ToInt32("FAFBFCFD", 16);
        int EncryptOrValue = Convert.ToInt32("ABCDEF01", 16);
        List<string> Ret = new List<string>();

        // Python files use UTF-8, all other files the system default encoding
        if (encoding == null)
        {
            encoding = MatchExtension(strFile, ".py") ? Encoding.UTF8 : Encoding.Default;
        }

        BinaryReader br = new BinaryReader(File.Open(strFile, FileMode.Open));
        if (br == null)
        {
            Ret.Add("");
            return Ret.ToArray();
        }


        string content = "";
        int nLine = 0;
        // A file shorter than 4 bytes, or one whose first int is not the marker, is read as plain
        // text. The reader is closed first so File.ReadLines can reopen the file.
        if (br.BaseStream.Length >= 4 && br.ReadInt32() == EncryptIdentifier)
        {
            #region Encrypt
            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                // Each record's length is unmasked here. A result of 0 is skipped, the marker ends
                // reading (it is the trailer the writer appends), and a negative value is passed
                // over without reading any bytes.
                nLine = br.ReadInt32();
                nLine = nLine ^ EncryptOrValue;
                if (nLine == 0)
                    continue;
                if (nLine == EncryptIdentifier)
                    break;
                if (nLine > 0)
                {//read one line
                    byte[] bTxt = br.ReadBytes(nLine);
                    for (int i = 0; i < nLine; i++)
                        bTxt[i] ^= 156;

                    // Drops the \n the writer appends to every line except the last.
                    if (bTxt[nLine - 1] == 0x0A)
                        bTxt = bTxt.Where((item, index) => { return index != bTxt.Length - 1; }).ToArray();

                    content = encoding.GetString(bTxt);
                    Ret.Add(content);
                }
            }
            br.Close();
            #endregion
        }
        else//Origin no encrypt
        {
            br.Close();
            return File.ReadLines(strFile, encoding).ToArray();
        }

        return Ret.ToArray();
    }

    public static void SaveStringToFileEncrypted(string strFileContent, string strFile, bool bEncrypt, Encoding encoding = null)
    {
        int EncryptIdentifier = Convert.ToInt32("FAFBFCFD", 16);
        int EncryptOrValue = Convert.ToInt32("ABCDEF01", 16);

        // Python files use UTF-8, all other files the system default encoding
        if (encoding == null)
        {
            encoding = MatchExtension(strFile, ".py") ? Encoding.UTF8 : Encoding.Default;
        }

        if (!bEncrypt)
        {
            System.IO.File.WriteAllText(strFile, strFileContent, encoding);
            return;
        }
        // Splitting on \n and trimming one trailing \r per line handles both LF and CRLF text.
        // Every line but the last gets \n back, so "a\r\nb" is written as the records "a\n" and
        // "b".
        string[] lines = strFileContent.Split('\n');

        BinaryWriter bw = new BinaryWriter(File.Open(strFile, FileMode.Create), encoding);
        if (bw == null) return;
        bw.Write(EncryptIdentifier);

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            int length = line.Length;
            if (length > 0 && line.Substring(length - 1) == "\r")
            {
                line = line.Substring(0, length - 1);
                length--;
            }
            //添加换行符//保留最后一行去除换行符
            if (i < lines.Length - 1)
            {
                line += "\n";
                length++;
            }

            byte[] bytes = encoding.GetBytes(line);
            for (int j = 0; j < bytes.Length; j++)//加密
                bytes[j] = (byte)(bytes[j] ^ 156);

            // The byte count is stored rather than the character count, because multi-byte
            // characters make the two differ.
            length = bytes.Length ^ EncryptOrValue; //异或后引引位0会 EOF，留意
            bw.Write(length);
            bw.Write(bytes);
        }
        // The reader unmasks this trailer back into the marker, which stops its loop.
        EncryptIdentifier = EncryptIdentifier ^ EncryptOrValue;
        bw.Write(EncryptIdentifier);

        bw.Close();
    }
    #endregion
    #endregion
  }
}

using System;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.VisualBasic.FileIO;

namespace NordaTec.TcNgi.Components.Utility
{
public static class TcNgiInfoClient
{
    private const string TARGET_FILE_PATH = "/home/and/tmp/tcngiinfo";

    public static TcNgiInfo Get(IPAddress ipaddress)
    {
        TcNgiInfo result = new TcNgiInfo();
        try
        {
            string hostIPAdress = ipaddress.ToString();
            int cmpres = hostIPAdress.CompareTo("127.0.0.1");
            FtpClient ftpClient = new FtpClient(ipaddress);

            string rootDriveName = Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : Path.GetTempPath());

            string InputFilePath;
            if(cmpres == 0)
            {
                // ローカル（同一マシン）の場合はコピーせず固定ファイルを使用
                InputFilePath = Path.Combine(rootDriveName, @"AND\dspsys4winpc_tcngiinfo");
            }
            else
            {
                // The address is appended to the local file name, so copies fetched from different
                // targets land in different files.
                InputFilePath = Path.Combine(rootDriveName, @"AND\tcngiinfo" + hostIPAdress);

                if(ftpClient.DownloadFile(InputFilePath, TARGET_FILE_PATH) != 0)
                {
                    return null;
                }
            }

            //CSVファイルに書かれた文字をすべて読み込む
            using(TextFieldParser tfp = new TextFieldParser(InputFilePath, Encoding.GetEncoding("Shift_JIS")))
            {
                tfp.TextFieldType = FieldType.Delimited;
                tfp.SetDelimiters(",");

                while(!tfp.EndOfData)
                {
                    string[] fields = tfp.ReadFields();
                    // Each row has the form header,value. Rows with fewer than two fields and rows
                    // with unknown headers are ignored, and a repeated header overwrites the
                    // earlier value.
                    if(fields.Length < 2)
                    {
                        continue;
                    }

                    string header = fields[0];
                    string value = fields[1];

                    switch(header)
                    {
                        case "SystemType":
                            // The value may be an enum member name or a number. An unrecognised
                            // name throws, and the whole record then becomes null.
                            result.SystemType = (SystemType) Enum.Parse(typeof(SystemType), value);
                            break;
                        case "DataLog":
                            // The value is parsed as a byte and then tested for nonzero, so "1"
                            // gives true, "0" gives false, and text such as "true" throws.
                            result.DataLog = Convert.ToBoolean(Convert.ToByte(value));
                            break;
                        case "IOCfg":
                            result.IOCfg = Convert.ToBoolean(Convert.ToByte(value));
                            break;
                        case "NetCfg":
                            result.NetCfg = Convert.ToBoolean(Convert.ToByte(value));
                            break;
                    }
                }
            }

            if(cmpres != 0)
            {
                File.Delete(InputFilePath);
            }
        }
        catch(Exception)
        {
            return null;
        }

        return result;
    }
}
}

/*
 * Stores definition entries as text: a version line, then one line per entry of node name, file
 * name and integer type, separated by commas. Read parses what Write produces; Read signals
 * failure with null, Write with -1 and success with 0.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NordaTec.TcNgi.Components.InfoListAccessor
{
    public static class InfoListFile
    {
        private static readonly int FILE_VERSION = 1;
        public static List<InfoDef> Read(string fileName)
        {
            try
            {
                List<InfoDef> infoDefList = new List<InfoDef>();

                using (StreamReader sr = new StreamReader(fileName))
                {
                    // Newer versions are refused; equal or older ones are parsed with this layout,
                    // and a non-numeric first line also yields null.
                    if (int.Parse(sr.ReadLine()) > FILE_VERSION)
                    {
                        throw (new Exception());
                    }
                    while (sr.Peek() >= 0)
                    {
                        string[] spring = sr.ReadLine().Split(',');
                        // Lines with fewer than three fields, such as blank lines, are skipped;
                        // extra fields are ignored.
                        if (spring.Length >= 3)
                        {
                            InfoDef infoDef = new InfoDef();
                            infoDef.NodeName = spring[0];
                            infoDef.FileName = spring[1];
                            // Enum.ToObject accepts any integer, so a value like 5 yields an
                            // undefined INFO_TYPE rather than an error.
                            infoDef.InfoType = (INFO_TYPE)Enum.ToObject(typeof(INFO_TYPE), int.Parse(spring[2]));
                            infoDefList.Add(infoDef);
                        }
                    }
                }
                return infoDefList;
            }
            catch
            {
                return null;
            }
        }
        public static int Write(string fileName, List<InfoDef> infoDefList)
        {
            try
            {
                if (infoDefList == null)
                {
                    throw (new Exception());
                }
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.WriteLine(FILE_VERSION.ToString());
                    foreach (InfoDef infoDef in infoDefList)
                    {
                        sw.WriteLine(infoDef.NodeName + "," + infoDef.FileName + "," + ((int)infoDef.InfoType).ToString());
                    }
                }
                return 0;
            }
            catch
            {
                return -1;
            }
        }
    }
}

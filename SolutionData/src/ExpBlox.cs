/*
 * Reads the tab-separated Devices.fil in Solution.Dir and keeps lines with at least four fields
 * whose third field parses as an integer of at least 10000. Each kept line becomes an eGate in
 * lstEGates. If the file is missing, the list is left unchanged. Load only appends, so a second
 * call adds the entries again.
 */
using System.Collections.Generic;
using System.IO;

namespace SolutionData
{
    public class EGates
    {
        public List<eGate> lstEGates = new List<eGate>();

        public void Load()
        {
            // The devices table file:
            string strPath = Path.Combine(Solution.Dir, "Devices.fil");
            if (!File.Exists(strPath))
                return;
            StreamReader reader = new StreamReader(strPath);
            if (reader == null)
                return;

            while (!reader.EndOfStream)
            {
                string[] strLocs = reader.ReadLine().Trim().Split('\t');
                if (strLocs.Length < 4)
                    continue;

                int iDevVal = 0;
                if (!int.TryParse(strLocs[2], out iDevVal))
                    continue;

                if (iDevVal >= 10000)
                {
                    eGate newEGate = new eGate();
                    newEGate.devicename = strLocs[0];
                    newEGate.deviceid = strLocs[2];

                    // A five-digit ID is split by position. For example, "12345" gives eGateName
                    // "eGate 1", iEGate 1, iBus 2 and eBloxxID 345. Longer IDs are still added,
                    // but with these fields left unset.
                    if (strLocs[2].Length == 5)
                    {
                        string strTemp = strLocs[2];
                        newEGate.eGateName = "eGate " + strTemp.Substring(0, 1);
                        int.TryParse(strTemp.Substring(0, 1), out newEGate.iEGate);
                        int.TryParse(strTemp.Substring(1, 1), out newEGate.iBus);
                        int.TryParse(strTemp.Substring(2), out newEGate.eBloxxID);
                    }
                    lstEGates.Add(newEGate);
                }
            }
            reader.Close();
        }
    }

    /// <summary>
    /// This is a plain record filled by EGates.Load. deviceid keeps the raw text of the third
    /// column.
    /// </summary>
    public class eGate
    {
        public string devicename;
        public string eGateName;
        public string deviceid;
        public int iEGate;
        public int iBus;
        public int eBloxxID;
    }
}

/*
 * Keeps the list of circuit rows, loads it from an XML file the first time it is accessed, and
 * writes it back along with related files when saved. Save validates the rows with ValidateForSave
 * and then writes the XML file, an array file with the count followed by each circuit ID, and a
 * channel-assignment procedure file. Last, it brings the per-circuit ini and calculation files in
 * line with the current IDs. lstOrgCirIDs holds the IDs as of the last load or save. Once the
 * files are synced, that list and each row's CirIDOld are reset to the current IDs, so the next
 * save sees renames and removals relative to this one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Console.Shared;
using System.ComponentModel;
using System.Windows.Forms;
using SolutionData.Properties;

namespace SolutionData
{
    public class CircuitsCollection : ISolutionCollection
    {
        /// <summary>
        /// Stays null until Load runs, and IsLoaded tests exactly that.
        /// </summary>
        private BindingList<CircuitRow> _Rows;
        private UndoManager _UndoManager;
        /// <summary>
        /// IDs as they stood at the last load or save. On save, the ini and calculation files are
        /// deleted for any listed ID that no row still carries as CirIDOld.
        /// </summary>
        List<string> lstOrgCirIDs = new List<string>();

        public CircuitsCollection()
        {
        }

        public BindingList<CircuitRow> Rows
        {
            get
            {
                // Load returns immediately once _Rows exists, so only the first read reaches the
                // file.
                Load();
                return _Rows;
            }
        }

        public UndoManager UndoManager
        {
            get { if (_UndoManager == null) _UndoManager = new UndoManager(); return _UndoManager; }
        }

        public object Items
        {
            get { return this.Rows; }
        }

        public bool IsDirty
        {
            // Reports false before any load, so Save returns early and touches no files.
            get { if (!IsLoaded) return false; return this.GetDirty(); }
            set { this.SetDirty(value); }
        }

        public string CopyPasteFormat
        {
            get { return ""; }
        }

        public object AddNew(string SubDir, object Clone)
        {
            // Every field is empty, including CirIDOld, so UpdateCircuitIniAndCalcFiles treats the
            // row as a new circuit. The row is not added to Rows here, and Collection is then
            // replaced with Solution.Circuits.
            CircuitRow newRow = new CircuitRow(this, "", "", "", "", "", "", "", "", "", "");
            newRow.Collection = Solution.Circuits;
            IsDirty = true;

            return newRow;
        }

        public void Remove(object Item)
        {
            CircuitRow row = Item as CircuitRow;
            if (Item == null) return;

            // Only the list changes here. The removed ID stays in lstOrgCirIDs without a matching
            // row, so the next save deletes its ini and calculation files.
            _Rows.Remove(row);
        }

        public object FindItem(string ChannelName, FindItemReason Reason = FindItemReason.Find)
        {
            // Always returns null.
            return null;
        }

        public bool Save()
        {
            // Returns true without writing when nothing is dirty, and false without writing when
            // validation fails; ValidateForSave has already shown its message by then.
            if (!this.IsDirty)
            {
                return true;
            }

            if (!this.ValidateForSave())
            {
                return false;
            }

            // The values are XML-escaped, so a value holding '<' or '&' still produces a file
            // that Load can read.
            System.IO.StreamWriter stream = new System.IO.StreamWriter(GetCircuitXmlFile());
            stream.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            stream.WriteLine("<circuits>");
            for (int r = 0; r < this._Rows.Count; r++)
            {
                stream.WriteLine("\t<circuit>");
                stream.WriteLine("\t\t<charger>" + XmlText(this._Rows[r].Cycler) + "</charger>");
                stream.WriteLine("\t\t<address>" + XmlText(this._Rows[r].CirAddress) + "</address>");
                stream.WriteLine("\t\t<name>" + XmlText(this._Rows[r].CirID) + "</name>");
                stream.WriteLine("\t\t<mode>" + XmlText(this._Rows[r].CirMode) + "</mode>");
                stream.WriteLine("\t\t<chanassign>" + XmlText(this._Rows[r].ChanAssign) + "</chanassign>");
                stream.WriteLine("\t\t<canbus>" + XmlText(this._Rows[r].CanBus1) + "</canbus>");
                stream.WriteLine("\t\t<canbus>" + XmlText(this._Rows[r].CanBus2) + "</canbus>");
                stream.WriteLine("\t\t<canbus>" + XmlText(this._Rows[r].CanBus3) + "</canbus>");
                stream.WriteLine("\t\t<test>" + XmlText(this._Rows[r].Test) + "</test>");
                stream.WriteLine("\t\t<batteryid>" + XmlText(this._Rows[r].BatteryID) + "</batteryid>");
                stream.WriteLine("\t</circuit>");
            }
            stream.WriteLine("</circuits>");
            stream.Close();

            stream = new System.IO.StreamWriter(GetCircuitAryFile());
            stream.WriteLine(this._Rows.Count.ToString());
            for (int r = 0; r < this._Rows.Count; r++) stream.WriteLine(this._Rows[r].CirID);
            stream.Close();

            // Cleared before the channel-assignment and ini files are updated.
            IsDirty = false;

            UpdateAssignableChanCalcFile();
            // This step runs last because it resets every CirIDOld, which the rename and delete
            // logic depends on until then.
            UpdateCircuitIniAndCalcFiles();

            return true;
        }

        private static string XmlText(object value)
        {
            // Null becomes an empty element. Otherwise the text is escaped with
            // SecurityElement.Escape, so '<' is written as &lt;.
            return value == null ? "" : System.Security.SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Each row's ChanAssign is a ';'-separated list of "destination source" entries, and
        /// entries with no space are skipped. Without array support, an entry is written unchanged.
        /// With array support, both names must resolve through RDB.GetChannelType, or the entry is
        /// dropped. An array-typed name with no explicit '[' index then gets the 1-based row number
        /// appended.
        /// </summary>
        private void UpdateAssignableChanCalcFile()
        {
            bool bArraySupport = Solution.BatteryAppUsesArrays; ;
            int nStat;
            System.IO.StreamWriter stream = new System.IO.StreamWriter(GetCircuitChanAssignCalcFile());
            stream.WriteLine("$PROCEDURE CirAssignChans level=0");

            for (int r = 0; r < this._Rows.Count; r++)
            {
                string[] asetting = this._Rows[r].ChanAssign.Split(new char[] { ';' });
                for (int c = 0; c < asetting.Length; c++)
                {
                    // Only the first space splits the entry, so any later spaces stay in the
                    // source part.
                    int n = asetting[c].IndexOf(" ");
                    if (n != -1)
                    {
                        if (bArraySupport)
                        {
                            string strDst = asetting[c].Substring(0, n);
                            string strSrc = asetting[c].Substring(n + 1);
                            nStat = RDB.GetChannelType(strDst);
                            if (nStat != -1)
                            {
                                string sDstType = RDB.GetChanType(nStat);
                                nStat = RDB.GetChannelType(strSrc);
                                if (nStat != -1)
                                {
                                    string sSrcType = RDB.GetChanType(nStat);

                                    // Example: in the third row (r = 2), entry "X Y", where X has
                                    // an array type without brackets and Y does not, becomes "+0.0
                                    // SET X[3] Y".
                                    if (sDstType.IndexOf("Array") == -1 || strDst.IndexOf("[") != -1)
                                    {
                                        if (sSrcType.IndexOf("Array") == -1 || strSrc.IndexOf("[") != -1)
                                            stream.WriteLine("+0.0 SET " + strDst + " " + strSrc);
                                        else
                                            stream.WriteLine("+0.0 SET " + strDst + " " + strSrc + "[" + (r + 1).ToString() + "]");
                                    }
                                    else
                                    {
                                        if (sSrcType.IndexOf("Array") == -1 || strSrc.IndexOf("[") != -1)
                                            stream.WriteLine("+0.0 SET " + strDst + "[" + (r + 1).ToString() + "] " + strSrc);
                                        else
                                            stream.WriteLine("+0.0 SET " + strDst + "[" + (r + 1).ToString() + "] " + strSrc + "[" + (r + 1).ToString() + "]");

                                    }
                                }
                            }
                        }
                        else
                            stream.WriteLine(asetting[c]);
                    }
                }
            }
            stream.WriteLine("$END-PROCEDURE");
            stream.Close();
        }

        /// <summary>
        /// Each row falls into one of four cases. An empty CirIDOld means a new circuit, so Cct.ini
        /// is copied to &lt;CirID&gt;.ini. A CirIDOld different from CirID means a rename. With
        /// matching IDs, a missing ini is re-created. Otherwise only the calculation file is
        /// ensured. Exceptions from these file operations are swallowed.
        /// </summary>
        private void UpdateCircuitIniAndCalcFiles()
        {
            for (int r = 0; r < this._Rows.Count; r++)
            {
                // Despite its name, this path is for the current CirID; each circuit's ini lives
                // directly in Solution.Dir.
                string strOldIni = Solution.Dir + "\\" + this._Rows[r].CirID + ".ini";
                string strCctIni = Solution.Dir + "\\Cct.ini";

                if (_Rows[r].CirIDOld == "")
                {
                    //Create ini files for new circuit.
                    try { System.IO.File.Copy(strCctIni, strOldIni, true); }
                    catch { }
                    AddNewCircuitCalcFile(this._Rows[r].CirID);
                }
                else
                {
                    if (_Rows[r].CirIDOld != this._Rows[r].CirID)
                    {
                        //The circuit ID has changed, so rename the files.
                        string strNewFile = Solution.Dir + "\\" + this._Rows[r].CirIDOld + ".ini";
                        // If the old ini is missing, the Cct.ini template is copied instead,
                        // which leaves that template in the directory.
                        if (!System.IO.File.Exists(strNewFile)) strNewFile = strCctIni;
                        // When the old ID's ini exists it is moved to the new ID's name and keeps
                        // its contents; any exception is ignored.
                        try { if (strNewFile == strCctIni) System.IO.File.Copy(strCctIni, strOldIni, true); else System.IO.File.Move(strNewFile, strOldIni); }
                        catch { }
                        // Renames the calculation file and its CctUser_ script entry from the old
                        // ID to the new one.
                        RenameCircuitCalcFile(this._Rows[r].CirIDOld, this._Rows[r].CirID);
                    }
                    else
                    {
                        if (this._Rows[r].CirIDOld == this._Rows[r].CirID && !System.IO.File.Exists(strOldIni))
                        {
                            //This case results from renaming the old and new but then re-entering the old name,
                            //or perhaps somehow the ini file got deleted. Make sure it exists.
                            try { System.IO.File.Copy(Solution.Dir + "\\Cct.ini", strOldIni, true); }
                            catch { }
                            AddNewCircuitCalcFile(this._Rows[r].CirID);
                        }
                        else
                        {
                            //Make sure the file exists. It would not exist if this is an existing circuit in a 
                            //new solution
                            AddNewCircuitCalcFile(this._Rows[r].CirID);

                        }
                    }
                }
            }

            //Find any -IDOld in lstOrgCirIDs missing in new CirID - Delete those files
            for (int t = 0; t < lstOrgCirIDs.Count; t++)
            {
                bool bMatch = false;
                for (int r = 0; r < this._Rows.Count; r++)
                {
                    // Matching is case-insensitive against CirIDOld, not CirID. A renamed row
                    // therefore still claims its original ID, and those files, already moved
                    // above, are not deleted.
                    if (string.Compare(lstOrgCirIDs[t], this._Rows[r].CirIDOld, true) == 0)
                    {
                        bMatch = true;
                        break;
                    }
                }
                if (!bMatch)
                {
                    //Delete circuit and data files
                    try { System.IO.File.Delete(Solution.Dir + "\\" + lstOrgCirIDs[t] + ".ini"); }
                    catch { }
                    DeleteCircuitCalcFile(lstOrgCirIDs[t]);
                }
            }

            // After this, every CirIDOld equals CirID and lstOrgCirIDs mirrors the current rows,
            // which is the baseline for the next save.
            lstOrgCirIDs.Clear();
            for (int r = 0; r < this._Rows.Count; r++)
            {
                _Rows[r].CirIDOld = _Rows[r].CirID;
                lstOrgCirIDs.Add(_Rows[r].CirID);
            }
        }

        private void AddNewCircuitCalcFile(string strCirID)
        {
            // Does nothing unless both BcTS.IsSystemPack() and
            // BcTS.CreateNewCircuitCalculationFile return true; only then is a script named
            // CctUser_<ID> added to Solution.Calc10Hz.
            if (!BcTS.IsSystemPack()) return;   //No calculation support for this type of pack
            if (!BcTS.CreateNewCircuitCalculationFile(strCirID)) return;

            Script script = Solution.Calc10Hz.AddNew("", null) as Script;
            script.Name = "CctUser_" + strCirID;
        }

        private void DeleteCircuitCalcFile(string strCirID)
        {
            // Removes only the first script whose name matches CctUser_<ID> ignoring case, and
            // only after the delete call reports success.
            if (!BcTS.IsSystemPack()) return;   //No calculation support for this type of pack
            if (!BcTS.DeleteCircuitCalculationFile(strCirID)) return;

            for (int n=0; n < Solution.Calc10Hz.List.Count;n++)
            {
                if (string.Compare(Solution.Calc10Hz.List[n].Name, "CctUser_" + strCirID,true)== 0)
                {
                    Solution.Calc10Hz.List.RemoveAt(n);
                    return;
                }
            }
        }

        private void RenameCircuitCalcFile(string strCirIDOld, string strCirIDNew)
        {
            if (!BcTS.IsSystemPack()) return;   //No calculation support for this type of pack
            if (!BcTS.RenameCircuitCalculationFile(strCirIDOld, strCirIDNew)) return;

            // If no script for the old ID is found, one is added under the new name, so once the
            // rename call succeeds the new ID has a script either way.
            bool bFound = false;
            for (int n = 0; n < Solution.Calc10Hz.List.Count; n++)
            {
                if (string.Compare(Solution.Calc10Hz.List[n].Name, "CctUser_" + strCirIDOld, true) == 0)
                {
                    Solution.Calc10Hz.List[n].Name= "CctUser_" + strCirIDNew;
                    bFound = true;
                    break;
                }
            }
            if (bFound == false)
            {
                Script script = Solution.Calc10Hz.AddNew("", null) as Script;
                script.Name = "CctUser_" + strCirIDNew;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows a message and returns false:
        /// empty, forbidden character, leading digit, no digit, exactly "Cct0", more than 8
        /// characters, then containing the old ID. Examples: "1Cct" fails the leading-digit check
        /// and "Cct" the digit check. With old ID "Cct1", "Cct12" fails the last check, but "CCT1"
        /// passes because it differs only in case.
        /// </summary>
        public bool ValidateCircuitID(string strID, string strIDOld, int iRow)
        {
            if (strID.Length == 0)
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_EMPTY, iRow.ToString()));
                return false;
            }

            char[] charsInvalid = new char[] { '#', '%', ';', '\\', '/', '-', '&', '(', ')', '.', '@', '$', '~', '!', '\t', ' ', '*' };
            if (strID.IndexOfAny(charsInvalid) != -1)
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID, strID, iRow.ToString()));
                return false;
            }

            //Don't allow starting with a number 
            int iTmp;
            // int.TryParse on a single character succeeds for a decimal digit, so IDs that start
            // with a digit are rejected.
            if (int.TryParse(strID.Substring(0, 1), out iTmp))
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID_CHARS, strID, iRow.ToString()));
                return false;
            }

            bool bCharFound = false;
            for (int n = 0; n < strID.Length; n++)
            {
                if (int.TryParse(strID.Substring(n, 1), out iTmp))
                {
                    bCharFound = true;
                    break;
                }
            }
            if (!bCharFound)
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID_NUM, iRow.ToString()));
                return false;
            }


            // The comparison is case-sensitive, so "cct0" is not caught here.
            if (string.Compare(strID, "Cct0") == 0)
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID_CCT0, iRow.ToString()));
                return false;
            }

            if (strID.Length > 8)
            {
                Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID_TOO_LONG, strID, iRow.ToString()));
                return false;
            }

            if (strIDOld.Length > 0)
            {
                //Don't allow the new name to contain the old name except in case change
                string strIDMatch = strID.ToLower();
                string strIDOldMatch = strIDOld.ToLower();
                if (strIDMatch != strIDOldMatch && strIDMatch.IndexOf(strIDOldMatch) != -1)
                {
                    Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID_NEW, iRow.ToString(), strIDOld,strID));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stops at the first problem, after showing a single message. First, each row's trimmed
        /// CirID goes through ValidateCircuitID, with 1-based row numbers. Then each pair of rows
        /// is checked for a case-insensitive duplicate ID or a matching Cycler and CirAddress, and
        /// then for shared CAN buses. Last, every channel name in ChanAssign must resolve.
        /// </summary>
        public bool ValidateForSave()
        {
            int i, j;
            int n = _Rows.Count;
            string strErr = "";
            for (i = 0; i < n; i++)
            {
                if (!ValidateCircuitID(_Rows[i].CirID.Trim(), _Rows[i].CirIDOld, (i+1)))
                    return false;
            }

            //Duplicate chargers not allowed
            for (i = 0; i < n-1; i++)
            {
                for (j = i + 1; j < n; j++)
                {
                    if (string.Compare(_Rows[i].CirID , _Rows[j].CirID,true)==0)
                    {
                        Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_ID_INVALID_DUPLICATE, _Rows[i].CirID, (i + 1).ToString(), (j + 1).ToString()));
                        return false;
                    }

                    // Two rows conflict only when both Cycler and CirAddress match exactly; the
                    // same cycler at addresses 1 and 2 is allowed.
                    if (_Rows[i].Cycler == _Rows[j].Cycler && _Rows[i].CirAddress == _Rows[j].CirAddress)
                    {
                        Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_CYCLER_DUPLICATE, (i + 1).ToString(), (j + 1).ToString(), _Rows[i].Cycler, _Rows[i].CirAddress));
                        return false;

                    }
                }
            }

            //Duplicate CAN busses not allowed
            for (i = 0; i < n - 1; i++)
            {
                for (j = i + 1; j < n; j++)
                {
                    // Each non-empty bus of the earlier row is compared with all three buses of
                    // the later row, so a bus used in different slots still clashes. Emptiness is
                    // checked only on the earlier row.
                    if (_Rows[i].CanBus1.Length > 0)
                    {
                        if (_Rows[i].CanBus1 == _Rows[j].CanBus1 || _Rows[i].CanBus1 == _Rows[j].CanBus2 ||_Rows[i].CanBus1 == _Rows[j].CanBus3)
                        {
                            Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_CAN_BUS, _Rows[i].CirID, (i + 1).ToString(), _Rows[j].CirID, (j + 1).ToString(), _Rows[i].CanBus1));
                            return false;
                        }
                    }
                    if (_Rows[i].CanBus2.Length > 0)
                    {
                        if (_Rows[i].CanBus2 == _Rows[j].CanBus1 || _Rows[i].CanBus2 == _Rows[j].CanBus2 || _Rows[i].CanBus2 == _Rows[j].CanBus3)
                        {
                            Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_CAN_BUS, _Rows[i].CirID, (i + 1).ToString(), _Rows[j].CirID, (j + 1).ToString(), _Rows[i].CanBus2));
                            return false;
                        }
                    }
                    if (_Rows[i].CanBus3.Length > 0)
                    {
                        if (_Rows[i].CanBus3 == _Rows[j].CanBus1 || _Rows[i].CanBus3 == _Rows[j].CanBus2 || _Rows[i].CanBus3 == _Rows[j].CanBus3)
                        {
                            Solution.MsgBox(string.Format(Properties.Resources.ERR_CIRCUIT_CAN_BUS, _Rows[i].CirID, (i + 1).ToString(), _Rows[j].CirID, (j + 1).ToString(), _Rows[i].CanBus3));
                            return false;
                        }
                    }

                }
            }


            string badChanNames = "";

            string badAssign = "";
            List<string> parts = new List<string>();

            // Splits ChanAssign the same way as the assignment file, so entries without a space
            // are ignored, and both halves of the others must be known to RDB.GetChannelType.
            // Unknown names are collected with ", " after each one.
            for (i = 0; i < _Rows.Count; i++)
            {
                string[] asetting = this._Rows[i].ChanAssign.Split(new char[] { ';' });
                for (int c = 0; c < asetting.Length; c++)
                {
                    int n1 = asetting[c].IndexOf(" ");
                    if (n1 != -1)
                    {
                        parts.Clear();
                        parts.Add(asetting[c].Substring(0, n1));
                        parts.Add(asetting[c].Substring(n1 + 1));
                        for (int p = 0; p < parts.Count; p++)
                        {
                            if (RDB.GetChannelType(parts[p]) == -1)
                                badChanNames += parts[p] + ", ";
                        }
                    }
                }
            }
            if (badChanNames.Length > 0 || badAssign.Length > 0)
            {

                if (badChanNames.Length > 0)
                {
                    // Trims the trailing separator; for example, "A, B, " becomes "A, B".
                    badChanNames = badChanNames.Substring(0, badChanNames.Length - 2);
                    strErr += Properties.Resources.ERR_CIRCUIT_INVALID_CHANNAMES.Replace("{0}", badChanNames);
                }
                else if (badAssign.Length > 0)
                {
                    badAssign = badAssign.Substring(0, badAssign.Length - 2);
                    strErr += Properties.Resources.ERR_CIRCUIT_INVALID_CHANTYPES.Replace("{0}", badAssign);
                }
                Solution.MsgBox(strErr);
                return false;
             }

            return true;
        }

        public bool IsLoaded
        {
            get { return this._Rows != null; }
        }

        private string GetCircuitXmlFile()
        {
            // The file path is whatever INI.INIRead puts into a buffer of capacity 512 for the
            // $SUPPORTDIR-relative name. The array and assignment files use the same pattern.
            StringBuilder buffer = new StringBuilder(512);
            INI.INIRead(null, null, "$SUPPORTDIR\\Circuits.xml", buffer, buffer.Capacity, null);
            return buffer.ToString();
        }

        private string GetCircuitAryFile()
        {
            StringBuilder buffer = new StringBuilder(512);
            INI.INIRead(null, null, "$SUPPORTDIR\\VXI\\Circuit.ary", buffer, buffer.Capacity, null);
            return buffer.ToString();
        }

        private string GetCircuitChanAssignCalcFile()
        {
            StringBuilder buffer = new StringBuilder(512);
            INI.INIRead(null, null, "$SUPPORTDIR\\Calculations\\Dynamic\\CirAssignChans.dat", buffer, buffer.Capacity, null);
            return buffer.ToString();
        }


        public bool Load()
        {
            // Runs once: while _Rows is non-null it returns true immediately.
            if (this.IsLoaded)
            {
                return true;
            }

            // _Rows is created before the file is read. A missing or unreadable file therefore
            // leaves an empty but loaded list, the exception is swallowed, and Load still returns
            // true. Rows read before an error stay in the list.
            this._Rows = new BindingList<CircuitRow>();
            lstOrgCirIDs.Clear();

            String FilePath = GetCircuitXmlFile();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With XmlResolver set to null, external references in the file are not resolved.
                doc.XmlResolver = null;
                doc.Load(FilePath);
                XmlNode DocElem = doc.DocumentElement;
                XmlNode circuits = DocElem.SelectSingleNode("/circuits");
                XmlNodeList circuit = circuits.SelectNodes("/circuits/circuit");

                for (int i = 0; i < circuit.Count; i++)
                {
                    string cycler = "";
                    string cirAddr = "";
                    string cirID = "";
                    string cirMode = "";
                    string batteryID = "";
                    string cirAssign = "";
                    string test = "";
                    string canBus1 = "";
                    string canBus2 = "";
                    string canBus3 = "";
                    // canbus elements are taken by position: the first three fill CanBus1 to
                    // CanBus3 and any more are ignored. Unknown elements are skipped, and missing
                    // ones stay empty.
                    int iCanBusIndex = 0;

                    foreach (XmlNode node in circuit[i].ChildNodes)
                    {
                        if (node.Name == "charger")
                            cycler = node.InnerText;
                        else if (node.Name == "address")
                            cirAddr = node.InnerText;
                        else if (node.Name == "name")
                            cirID = node.InnerText;
                        else if (node.Name == "mode")
                            cirMode = node.InnerText;
                        else if (node.Name == "chanassign")
                            cirAssign = node.InnerText;
                        else if (node.Name == "test")
                            test = node.InnerText;
                        else if (node.Name == "batteryid")
                            batteryID = node.InnerText;
                        else if (node.Name == "canbus")
                        {
                            if (iCanBusIndex == 0)
                                canBus1 = node.InnerText;
                            else if (1 == iCanBusIndex)
                                canBus2 = node.InnerText;
                            else if (2 == iCanBusIndex)
                                canBus3 = node.InnerText;
                            iCanBusIndex++;
                        }
                    }

                    CircuitRow circ = new CircuitRow(this, cycler, cirAddr, cirID, cirMode, cirAssign, test, batteryID, canBus1, canBus2, canBus3);
                    // Records each loaded ID so a later save can tell which circuits were removed.
                    lstOrgCirIDs.Add(cirID);
                    this._Rows.Add(circ);
                    circ.Collection = this;
                    // This only sets the row's base flag; the row still reports its dirty state
                    // from the collection's undo manager.
                    circ.IsDirty = false;
                }
            }
            catch (Exception)
            {
            }
            return true;
        }
    }
}

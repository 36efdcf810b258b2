using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Console.Shared;

namespace SolutionData
{
    [Serializable()]
    public class Limit : ListSolutionFile<LimitRow>
    {
        const float Epsilon = 0.001f;

        public Limit() { }

        public Limit(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context) { }


        private void UpdateLimitGroupWithDefaultLim()
        {
            // No changes for the Default.lim, which is already updated.
            // Update to compare with Default.lim

            Limit def_limit = null;
            List<string> def_labels = new List<string>();
            for (int i = 0; i < Solution.Limits.List.Count; i++)
            {
                if (Solution.Limits.List[i].DefaultLim)
                {
                    def_limit = Solution.Limits.List[i];
                    if (!def_limit.IsLoaded) def_limit.Load(def_limit.FilePath);
                    for (int j = 0; j < def_limit._Rows.Count; j++)
                    {
                        def_labels.Add(def_limit._Rows[j].Label);
                    }
                    break;
                }
            }
            // Find changes from master lim
            List<string> grp_labels = new List<string>();
            foreach (LimitRow row in this._Rows)
            {
                if (def_labels.Contains(row.Label))
                {
                    if (row.LimitChanInGroupFile)
                    {
                        row.LimitChanInGroupStatus = LimitRow.LIMCHAN_IN_GROUP_AND_DEFAULT;
                    }
                    else
                    {
                        row.LimitChanInGroupStatus = LimitRow.LIMCHAN_IN_DEFAULT_ONLY;
                    }
                }
                else
                {
                    row.LimitChanInGroupStatus = LimitRow.LIMCHAN_IN_GROUP_ONLY;
                }
                grp_labels.Add(row.Label);
            }
            for (int i = 0; i < def_labels.Count; i++)
            {
                if (!grp_labels.Contains(def_labels[i]))
                {

                    // This will put the rows at the end of the rows collection.
                    LimitRow nroww = new LimitRow(this, def_limit._Rows[i].ToString(), false);
                    nroww.LimitChanInGroupStatus = LimitRow.LIMCHAN_IN_DEFAULT_ONLY;
                    this._Rows.Add(nroww);
                }
            }

            for (int i = 0, j = _Rows.Count, k = 0; k < j; k++)
            {
                var Row = this._Rows[i];

                if (Row.LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_GROUP_ONLY)
                {
                    //this row was canged to in group only from the other checks
                    if (! Row.LimitChanInGroupFile)
                    {
                        ClearUndoRedoDeactivated(this._Rows[i]);
                        _Rows.RemoveAt(i);
#if DEBUG
                        System.Diagnostics.Debug.WriteLine("limits.Save this limit is deleted because it's only in group " + Row.Label);
#endif
                    }
                    else
                    {
                        i++;
                    }
                }
                else if (Row.IsDigital && !Solution.Limits.LegacyMode)
                {
                    var defChan = def_limit._Rows.First(x => x.Label == Row.Label);
                    if (defChan != null)
                    {
                        Row.LowLimit = defChan.LowLimit;
                        Row.LowWarning = defChan.LowWarning;
                        Row.HighWarning = defChan.HighWarning;
                        Row.HighLimit = defChan.HighLimit;
                    }
                    ++i;
                }
                else
                {
                    ++i;
                }
            }
        }

        private void ClearUndoRedoDeactivated(LimitRow rowDeactivated)
        {
            if (rowDeactivated == null)
            {
                return;
            }

            this.UndoManager?.Remove(rowDeactivated);
        }

        public void ClearUndoRedoDeactivated(String sLabel)
        {
            try
            {
                var rowDeactivated = this.Rows?.First(x => x.Label == sLabel);

                ClearUndoRedoDeactivated(rowDeactivated);
            }
            catch (Exception)
            {
            }
        }

        public override bool Load(string LoadFilePath)
        {
            if (IsLoaded)
            {
                if (!DefaultLim) UpdateLimitGroupWithDefaultLim();
                return true;
            }

            if (LoadFilePath == null)
                LoadFilePath = FilePath;

            _Rows = new BindingList<LimitRow>();
            _Rows.AllowNew = true;

            bool ok = true;

            try
            {
                string[] lines = File.ReadAllLines(LoadFilePath, Encoding.Default);

                foreach (string Line in lines)
                {
                    LimitRow row = new LimitRow(this, Line, false);
                    _Rows.Add(row);
                    if (DefaultLim) row.LimitChanInGroupStatus = LimitRow.LIMCHAN_IN_GROUP_AND_DEFAULT;
                    row.LimitChanInGroupFile = true;
                }
            }
            catch (Exception)
            {
                ok = false;
            }
            if (!DefaultLim) UpdateLimitGroupWithDefaultLim();

            if (!Solution.Limits.LegacyMode && Rows.Count <= 0)
            {
                var defauLimFilePath = Path.Combine(Solution.Dir, "Limits", "default.lim");
                try
                {
                    string[] lines = File.ReadAllLines(defauLimFilePath, Encoding.Default);

                    foreach (string Line in lines)
                    {
                        LimitRow row = new LimitRow(this, Line, false);
                        _Rows.Add(row);
                    }
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            ReadOnly = Solution.Limits.LegacyMode;

            return ok;
        }

        public bool DefaultLim
        {
            get
            {
                return Name.Equals("default", StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Sets a limit field and updates the DBFile; marks the DBFile dirty if MakeDBDirty==true
        /// </summary>
        /// <param name="channelName"></param>
        /// <param name="fieldName"></param>
        /// <param name="Value"></param>
        /// <param name="MakeDBDirty">true = mark the DBFile's UndoManager as being dirty.</param>
        public void SetField(string channelName, string fieldName, string Value, bool MakeDBDirty = false)
        {
            StringBuilder rdbChanName = new StringBuilder(256);
            Console.Shared.RDB.RDBGetHandleRead(channelName, "Channel Name", rdbChanName);
            if (channelName != rdbChanName.ToString())
            {
                channelName = rdbChanName.ToString();
            }

            DBFile file = null;
            string fileNameWithExtension = "";
            if (Console.Shared.RDB.RDBGetDBFile(channelName, out fileNameWithExtension) == 0 && !string.IsNullOrEmpty(fileNameWithExtension))
            {
                var dbFileName = System.IO.Path.GetFileNameWithoutExtension(fileNameWithExtension);
                file = Solution.DBFiles.FindItem(dbFileName, FindItemReason.Find) as DBFile;
            }

            Console.Shared.RDB.RDBGetHandleWriteUsingString(channelName, fieldName, Value);

            if (file != null)
            {
                if (MakeDBDirty)
                {
                    file.UndoManager.Add(new Console.Shared.UndoItemNull(true, null, null, null));
                }
                file.ModifyChan(channelName, fieldName, Value);
            }
        }

        public override bool Save(string NewFilePath)
        {
            if (NewFilePath == null)
                NewFilePath = FilePath;
            if (!IsLoaded)
                Load(FilePath);
            else // if is loaded then rows could have an in group status changed
                UpdateLimitGroupWithDefaultLim();

            if (!DefaultLim)
            {
                int i = 0;
                for (int j = _Rows.Count, k = 0; k < j; k++)
                {
                    if (_Rows[i].LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_GROUP_ONLY)
                    {
                        _Rows.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            if (!ValidateLimitData())
                return false;

            if (!ParseLimitActionsAndExpressions())
                return false;

            List<string> text = new List<string>();
            if (_Rows != null)
            {
                foreach (LimitRow row in _Rows)
                {
                    row.LimitChanInGroupStatus = LimitRow.LIMCHAN_IN_GROUP_AND_DEFAULT;
                    row.LimitChanInGroupFile = true;
                    text.Add(row.ToString());
                }

                if (!Solution.Limits.LegacyMode && DefaultLim)
                {
                    foreach (var row in _Rows)
                    {
                        if (row.IsDirty)
                        {
                            // Done directly via RDB API.
                            SetField(row.Label, "Low Limit", row.LowLimit);
                            SetField(row.Label, "Low Warning", row.LowWarning);
                            SetField(row.Label, "High Warning", row.HighWarning);
                            SetField(row.Label, "High Limit", row.HighLimit);
                            SetField(row.Label, "Low Limit Ignore Time", row.LowLimitIgnoreTime);
                            SetField(row.Label, "High Limit Ignore Time", row.HighLimitIgnoreTime);
                            SetField(row.Label, "Low Limit Action", row.LowLimitAction);
                            SetField(row.Label, "Low Warning Action", row.LowWarningAction);
                            SetField(row.Label, "High Warning Action", row.HighWarningAction);
                            SetField(row.Label, "High Limit Action", row.HighLimitAction);
                            SetField(row.Label, "Limits Active", "1.0");
                            row.IsDirty = false;
                        }
                    }
                }
            }
            try
            {
                System.IO.File.WriteAllLines(NewFilePath, text.ToArray(), Encoding.Default);
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }
        private bool ValidateLimitData()
        {
            int RowNum = 1;
            // Check that the low limit is below the low warning which is below
            // the high warning which is below the high limit.
            double HighLimit = Double.MaxValue;
            double HighWarning = Double.MaxValue;
            double LowWarning = Double.MaxValue;
            double LowLimit = Double.MaxValue;
            string strEmptyFields = "";
            // Go thru rows and check for an incomplete row definition of the format:
            // Channel Name and at least one of the remaining fields exist without
            // at least one of the other fields.
            // Definitions of format:
            //   Channel Name
            // or
            //   Low Limit or High Limit (at least one required for using a definition)
            //   Low Warning
            //   High Warning
            foreach (LimitRow row in _Rows)
            {
                if (row.LimitChanInGroupStatus != LimitRow.LIMCHAN_IN_GROUP_ONLY)
                {
                    if (Solution.Limits.LegacyMode && row.Label.Trim().Length == 0)
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_EMPTY_CHANNAME, Name, RowNum), MessageBoxButtons.OK);
                        return false;
                    }
                    HighLimit = Double.MaxValue;
                    HighWarning = Double.MaxValue;
                    LowWarning = Double.MaxValue;
                    LowLimit = Double.MaxValue;
                    strEmptyFields = "";
                    if (row.LowLimit.Trim().Length == 0)
                    {
                        strEmptyFields += "Low Limit, ";
                    }
                    else if (DefaultLim && !Double.TryParse(row.LowLimit, out LowLimit))
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_DEFAULT_NOT_NUMERIC, Name, row.Label, RowNum, "Low Limit"), MessageBoxButtons.OK);
                        return false;
                    }

                    if (row.LowWarning.Trim().Length == 0)
                    {
                        strEmptyFields += "Low Warning, ";
                    }
                    else if (DefaultLim && !Double.TryParse(row.LowWarning, out LowWarning))
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_DEFAULT_NOT_NUMERIC, Name, row.Label, RowNum, "Low Warning"), MessageBoxButtons.OK);
                        return false;
                    }

                    if (row.HighWarning.Trim().Length == 0)
                    {
                        strEmptyFields += "High Warning, ";
                    }
                    else if (DefaultLim && !Double.TryParse(row.HighWarning, out HighWarning))
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_DEFAULT_NOT_NUMERIC, Name, row.Label, RowNum, "High Warning"), MessageBoxButtons.OK);
                        return false;
                    }

                    if (row.HighLimit.Trim().Length == 0)
                    {
                        strEmptyFields += "High Limit, ";
                    }
                    else if (DefaultLim && !Double.TryParse(row.HighLimit, out HighLimit))
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_DEFAULT_NOT_NUMERIC, Name, row.Label, RowNum, "High Limit"), MessageBoxButtons.OK);
                        return false;
                    }

                    // If fields are missing,
                    if (strEmptyFields.Length > 0)
                    {
                        strEmptyFields = strEmptyFields.Substring(0, strEmptyFields.Length - 2);
                        if (strEmptyFields.IndexOf(",") == -1)
                        {
                            Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_EMPTY_FIELD, Name, strEmptyFields, row.Label, RowNum), MessageBoxButtons.OK);
                        }
                        else
                        {
                            Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_EMPTY_FIELDS, Name, strEmptyFields, row.Label, RowNum), MessageBoxButtons.OK);
                        }
                        return false;
                    }
                    // Check if limits are incorrect.
                    bool InvalidValues = false;
                    if (HighLimit != Double.MaxValue && HighWarning != Double.MaxValue && HighLimit < HighWarning) InvalidValues = true;
                    if (HighWarning != Double.MaxValue && LowWarning != Double.MaxValue && HighWarning < LowWarning) InvalidValues = true;
                    if (LowWarning != Double.MaxValue && LowLimit != Double.MaxValue && LowWarning < LowLimit) InvalidValues = true;
                    if (InvalidValues)
                    {
                        Solution.MsgBox(String.Format(Properties.Resources.ERR_LIMGROUP_RANGES, Name, row.Label, RowNum), MessageBoxButtons.OK);
                        return false;
                    }
                    RowNum++;
                }
            }
            return true;
        }

        private bool ParseLimitActionsAndExpressions()
        {
            string strProcedureName = Name.Replace(".", "_");
            string strFileName = System.IO.Path.GetTempPath() + strProcedureName + ".lim";
            System.IO.StreamWriter writer = new System.IO.StreamWriter(strFileName);
            writer.WriteLine("$PROCEDURE " + strProcedureName + " level=1");
            writer.WriteLine("$RETURN None");
            string strLocalVar = "nTmpVar";
            writer.WriteLine("+0.01 VCLNUM " + strLocalVar);
            int RowNum = 1;
            foreach (LimitRow row in _Rows)
            {
                // Base of line number is 3. First line is "$PROCEDURE ..." then the
                // line in the editor is this->line.  But, base is 2 for the #line's.
                // Do numerical values
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.Label, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.LowLimit, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.LowWarning, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.HighWarning, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.HighLimit, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.LowLimitIgnoreTime, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.LowWarningIgnoreTime, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.HighWarningIgnoreTime, RowNum);
                AddLimitNumericValueToValidationProcedure(writer, strLocalVar, row.HighLimitIgnoreTime, RowNum);
                // Do action values
                AddLimitActionToValidationProcedure(writer, row.LowLimitAction, RowNum);
                AddLimitActionToValidationProcedure(writer, row.LowWarningAction, RowNum);
                AddLimitActionToValidationProcedure(writer, row.HighWarningAction, RowNum);
                AddLimitActionToValidationProcedure(writer, row.HighLimitAction, RowNum);
                RowNum++;
            }
            writer.WriteLine("$END-PROCEDURE");
            writer.Close();
            return(Solution.ParseProcedureFile(strFileName, false));
        }

        private void AddLimitNumericValueToValidationProcedure(System.IO.StreamWriter writer, string strLocalVar, string strValue, int idxRow)
        {
            if (strValue.Length > 0)
            {
                writer.WriteLine("#line {0} \"{1}.LIM\"", idxRow + 2, this.Name);
                writer.WriteLine("+0.01 SET " + strLocalVar + " " + strValue);
            }
        }

        private void AddLimitActionToValidationProcedure(System.IO.StreamWriter writer, string strAction, int idxRow)
        {
            writer.WriteLine("#line {0} \"{1}.LIM\"", idxRow + 2, this.Name);
            if (strAction.IndexOf("SET ") >= 0 || strAction.IndexOf("EXECUTE ") >= 0)
            {
                writer.WriteLine("+0.01 " + strAction);
            }
            else if (strAction.Length > 0 && string.Compare(strAction, "None") != 0)
            {
                writer.WriteLine("+0.01 EXECUTE " + strAction);
            }
        }

        public void UpdateChannel(string ChannelName, DBFile.ChannelValues NewValues, List<IUndoItem> Undo)
        {
            var ChannelNames = new List<string>();
            var NewValuesList = new List<DBFile.ChannelValues>();

            ChannelNames.Add(ChannelName);
            NewValuesList.Add(NewValues);

            UpdateChannel(ChannelNames, NewValuesList, Undo);
        }

        void UpdateDigitalThresholds(LimitRow Row, DBFile.ChannelValues Values, List<IUndoItem> Undo)
        {
            if (!Row.IsDigital || Solution.Limits.LegacyMode)
                return;

            // Looking for a matching group
            foreach (var thLim in Solution.Limits.List)
            {
                if (thLim.DefaultLim)
                    continue;

                // Looking for this channel in the group
                foreach (var groupRow in thLim.Rows)
                {
                    if (string.Compare(groupRow.Label, Row.Label, true) != 0)
                        continue;

                    // Found a match
                    if (groupRow.LimitChanInGroupStatus == LimitRow.LIMCHAN_IN_GROUP_AND_DEFAULT
                        || thLim.UndoManager.GetUndoFor(groupRow, false) != null)
                    {
                        var values = new DBFile.ChannelValues();
                        var cntFields = 0;
                        string[] fields = { "Low Limit", "Low Warning", "High Warning", "High Limit" };
                        foreach (string strField in fields)
                        {
                            string val;
                            if (Values.TryGetValue(strField, out val))
                            {
                                values.Add(strField, val);
                                ++cntFields;
                            }
                        }

                        if (cntFields == fields.Length)
                        {
                            // We need to update this group
                            var undo = groupRow.CreateUpdateUndo(values, true);
#if DEBUG
                            // It should always generate an undo (it's a requirement from the caller)
                            System.Diagnostics.Debug.Assert(null != undo);
#endif
                            if (null == undo)
                                break; // proceed to next group

                            // When changing the default get the changes back in Undo
                            Undo.Add(undo);
                            break; // proceed to next group
                        }
                    }
                }
            }
        }

        public void UpdateChannel(List<string> ChannelNames, List<DBFile.ChannelValues> NewValues, List<IUndoItem> Undo)
        {
            if (!DefaultLim)
                return;

            var lookup = new Dictionary<string, DBFile.ChannelValues>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < ChannelNames.Count; ++i)
                lookup.Add(ChannelNames[i], NewValues[i]);

            for (int i = 0; i < this.Rows.Count; ++i)
            {
                var row = this.Rows[i];
                DBFile.ChannelValues values = null;
                if (lookup.TryGetValue(row.Label, out values))
                {
                    lookup.Remove(row.Label);
                    var undo = row.CreateUpdateUndo(values, false);
                    if (undo != null)
                        Undo.Add(undo);

                    UpdateDigitalThresholds(row, values, Undo);
                }
            }

            foreach (var kv in lookup)
            {
                var Name = kv.Key;
                var values = kv.Value;

                // This is a new channel, create a new row
                var row = new LimitRow(this, Name, true);
                row.Delay = "0.0";

                var addUndo = new UndoListAddRemove<LimitRow>(this.Rows, true, row);
                Undo.Add(addUndo);

                var undo = row.CreateUpdateUndo(values, true);
                if (undo != null)
                    Undo.Add(undo);
            }
        }

        public void RemoveChannel(string ChannelName, List<IUndoItem> Undo)
        {
            var ChannelNames = new List<string>();
            ChannelNames.Add(ChannelName);

            RemoveChannel(ChannelNames, Undo);
        }

        public void RemoveChannel(List<string> ChannelNames, List<IUndoItem> Undo)
        {
            // Find limit rows that have to be removed.
            var setNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var name in ChannelNames)
                setNames.Add(name);

            List<KeyValuePair<LimitRow, int>> removals = null;
            for (int i = 0; i < this.Rows.Count; ++i)
            {
                var row = this.Rows[i];
                if (setNames.Contains(row.Label))
                {
                    if (null == removals)
                        removals = new List<KeyValuePair<LimitRow, int>>();
                    removals.Add(new KeyValuePair<LimitRow, int>(row, i));
                }
            }

            if (null != removals)
            {
                // Try to remove the limit
                var undo = new UndoListAddRemoveMany<LimitRow>(Rows, false, removals, this);
                Undo.Add(undo);
            }
        }

        public override void Find(FindParams Params, List<FindItem> Found)
        {
            Load(null);

            foreach (LimitRow Row in this._Rows)
            {
                string strFound = Resources.LIMIT;

                FindHelper(strFound, Row, Params, Found, "CustomerName", Row.CustomerName);
                FindHelper(strFound, Row, Params, Found, "LowLimit", Row.LowLimit);
                FindHelper(strFound, Row, Params, Found, "LowWarning", Row.LowWarning);
                FindHelper(strFound, Row, Params, Found, "HighWarning", Row.HighWarning);
                FindHelper(strFound, Row, Params, Found, "HighLimit", Row.HighLimit);
            }
        }
        public void PasteCopiedLimitRows(List<string> lstCopiedRowLines)
        {
            // A paste action is contained within an Undo Batch.
            UndoManager.BatchBegin(false);
            foreach (string strRow in lstCopiedRowLines)
            {
                List<string> lstFields = new List<string>(strRow.Split(new Char[] { '\t' }));

                foreach (LimitRow currentRow in this._Rows)
                {
                    // "Paste" any copied row entries into existing rows.
                    if (currentRow.Label == lstFields[LimitRow.IDX_FIELD_LABEL])
                    {			// Channel Name column value is not copied.
                        PasteRowField(currentRow, "LowLimit", lstFields[LimitRow.IDX_FIELD_LOWLIMIT]);
                        PasteRowField(currentRow, "LowWarning", lstFields[LimitRow.IDX_FIELD_LOWWARNING]);
                        PasteRowField(currentRow, "HighWarning", lstFields[LimitRow.IDX_FIELD_HGHWARNING]);
                        PasteRowField(currentRow, "HighLimit", lstFields[LimitRow.IDX_FIELD_HIGHLIMIT]);
                        PasteRowField(currentRow, "LowLimitIgnoreTime", lstFields[LimitRow.IDX_FIELD_LOWLIMITIGNORETIME]);
                        PasteRowField(currentRow, "HighLimitIgnoreTime", lstFields[LimitRow.IDX_FIELD_HIGHLIMITIGNORETIME]);
                        PasteRowField(currentRow, "LowLimitAction", lstFields[LimitRow.IDX_FIELD_LOWLIMITACTION]);
                        PasteRowField(currentRow, "LowWarningAction", lstFields[LimitRow.IDX_FIELD_LOWWARNINGACTION]);
                        PasteRowField(currentRow, "HighWarningAction", lstFields[LimitRow.IDX_FIELD_HIGHWARNINGACTION]);
                        PasteRowField(currentRow, "HighLimitAction", lstFields[LimitRow.IDX_FIELD_HIGHLIMITACTION]);
                        PasteRowField(currentRow, "Delay", lstFields[LimitRow.IDX_FIELD_DELAY]);
                        PasteRowField(currentRow, "Active", lstFields[LimitRow.IDX_FIELD_ACTIVE]);

                        if (LimitRow.IDX_FIELD_LOWWARNINGIGNORETIME < lstFields.Count)
                        {
                            PasteRowField(currentRow, "LowWarningIgnoreTime", LimitRow.ParseWarningIgnoreTime(lstFields[LimitRow.IDX_FIELD_LOWWARNINGIGNORETIME]));
                        }
                        else
                        {
                            PasteRowField(currentRow, "LowWarningIgnoreTime", "");
                        }

                        if (LimitRow.IDX_FIELD_HIGHWARNINGIGNORETIME < lstFields.Count)
                        {
                            PasteRowField(currentRow, "HighWarningIgnoreTime", LimitRow.ParseWarningIgnoreTime(lstFields[LimitRow.IDX_FIELD_HIGHWARNINGIGNORETIME]));
                        }
                        else
                        {
                            PasteRowField(currentRow, "HighWarningIgnoreTime", "");
                        }

                        break;
                    }
                }
            }
            // End the Undo Batch
            UndoManager.BatchEnd();
        }

        private void PasteRowField(LimitRow Row, String PropName, String NewValue)
        {
            PropertyInfo prop = Row.GetType().GetProperty(PropName);
            string OldValue = prop.GetValue(Row).ToString();
            if (OldValue != NewValue)
            {
                prop.SetValue(Row, NewValue);
                UndoManager.Add(new Console.Shared.UndoPropertyChange(Row, PropName, OldValue, NewValue, null, null));
                Row.IsDirty = true;
            }
        }
    }
}

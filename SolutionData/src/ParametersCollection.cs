/*
 * Loads a list of parameter rows from the RDB channel list and lets the user edit, validate and
 * save them. Rows are loaded lazily the first time Rows is read, or when Load is called. During
 * loading the list events are ignored, so loaded rows are not treated as newly added or removed.
 * Saving first validates every row. If validation passes, the rows are pushed out to several
 * derived files: the setpoint picklists, the CircuitCreation.xml display flags and a tab-separated
 * alias file. Dirty state comes from the collection's UndoManager, and only once the rows are
 * loaded.
 */
using System;
using Console.Shared;
using System.Xml;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;

namespace SolutionData
{
    // This class represents the Parameter file.
    public class ParametersCollection : ISolutionCollection
    {
        /// <summary>
        /// Stays null until Load runs; IsLoaded depends only on whether this is null.
        /// </summary>
        BindingListEx<ParametersRow> _Rows;
        string _extension;
        UndoManager _UndoManager;

        /// <summary>
        /// Holds the distinct DB file base names (compared case-sensitively) of the channels
        /// accepted during Load.
        /// </summary>
        public List<string> lstDBFiles = new List<string>();

        public ParametersRow InsertBefore;             // use before calling AddNew() to specify insertion point

        /// <summary>
        /// Initialization
        /// </summary>
        public ParametersCollection()
        {
            _UndoManager = new UndoManager();
            // The file extension that Extension reports for this collection.
            _extension = ".fil";
        }

        public string Extension {
            get { return _extension; }
        }

        /// <summary>
        /// Finds the entry for oldChannel in the channel order list and renames it. Returns false
        /// if there is no list or no such entry; otherwise returns the result of saving the list.
        /// </summary>
        public bool UpdateLOL(string oldChannel, string newChannel)
        {
            // Passing true makes GetChannelLOL look the list up again, and create it if it is
            // missing, instead of using the cached one.
            LogOrderList lol = GetChannelLOL(true);
            if (lol == null)
                return false;

            // Copy the entries into the order list
            LogOrderListRow row = lol.Find(oldChannel);
            bool status = false;
            if (row != null)
            {
                row.ChannelName = newChannel;
                status = lol.Save();
            }

            return status;
        }

        /// <summary>
        /// Get/Set interest channel order list 
        /// </summary>
        /// <param name="Create">True if you would like to create a new CCT Order list if it doesnot exist</param>
        public LogOrderList GetChannelLOL(bool Create)
        {
            // save channel order list
            if (Create || _ChannelLOL == null)
            {
                // When Create is false, the cached list is reused and this lookup is skipped once
                // a list has been found.
                _ChannelLOL = Solution.LogOrderLists.FindItem("Cct", FindItemReason.Find) as LogOrderList;

                if (_ChannelLOL == null)
                {
                    _ChannelLOL = Solution.LogOrderLists.AddNew("", null) as LogOrderList;
                    // A newly created list has an empty name, so its file path is set directly so
                    // that it saves as Cct.lol.
                    _ChannelLOL.RelativeFilePath = "Cct.lol";

                    // item will be deleted if save is performed
                    Solution.LogOrderLists.IsDirty = true;
                }
            }

            return _ChannelLOL;
        }

        public object Items
        {
            get
            {
                return Rows;
            }
        }

        public UndoManager UndoManager
        {
            get
            {
                return _UndoManager;
            }
        }

        /// <summary>
        /// Reports false before the rows are loaded, so an unloaded collection never asks to be
        /// saved.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (!IsLoaded)
                    return false;

                return UndoManager.IsDirty;
            }
            set
            {
                SolutionCollectionHelper.SetDirty(this, value);
            }
        }

        public string CopyPasteFormat
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Reading this triggers Load, so a caller that only touches Rows still gets populated
        /// data.
        /// </summary>
        public BindingList<ParametersRow> Rows
        {
            get
            {
                Load();
                return _Rows;
            }
        }

        /// <summary>
        /// The two-argument form is not supported for this collection and only shows a message;
        /// callers must pass the DB file through the three-argument overload.
        /// </summary>
        public object AddNew(string SubDir, object Clone)
        {
            XtraMessageBox.Show("should never reach here");
            return null;
        }

        public object AddNew(string SubDir, object Clone, string strDBFile)
        {
            // The name is the first NewParameterN that RDB does not already know, so repeated adds
            // give distinct names.
            string name = CreateDefaultChannelName();

            // create row
            ParametersRow row = new ParametersRow(this, name, "Virtual Output Array", strDBFile);

            int index = -1;
            if (InsertBefore != null)
            {
                // If InsertBefore is not in the list, IndexOf gives -1 and the row is appended.
                // InsertBefore is cleared so that it affects only one AddNew.
                index = Rows.IndexOf(InsertBefore);
                InsertBefore = null;
            }

            if (index >= 0)
            {
                // if index is < count then item is inserted before item at the index
                // if index = count then item is added to the end of the list
                _Rows.Insert(index, row);
            }
            else
            {
                _Rows.Add(row);
            }

            // setup collection so we are current
            row.Load();
            row.Collection = this;      // this must be called after load

            // precision = 2 digits
            row.Decimal = "2.00";       // must call these after load because load clears them out
            // These defaults are written after Load because Load resets them; setting them earlier
            // would lose them.
            row.Flags = 16;

            IsDirty = true;
            return row;
        }

        public void Remove(object Item)
        {
            ParametersRow row = Item as ParametersRow;
            // This checks Item for null, not the result of the cast.
            if (Item == null)
                return;
            _Rows.Remove(row);
        }

        /// <summary>
        /// This reads _Rows directly and does not load it, so the collection must already be
        /// loaded. Matching ignores case, and the first match or null is returned.
        /// </summary>
        public object FindItem(string ChannelName, FindItemReason Reason = FindItemReason.Find)
        {
            return (from row in _Rows
                    where row.ChannelName.Equals(ChannelName, StringComparison.InvariantCultureIgnoreCase)
                    select row).FirstOrDefault();
        }

        /// <summary>
        /// Nothing is written unless every row passes validation. On failure the collected errors
        /// are shown in one message box and the dirty state is left as it was.
        /// </summary>
        public bool Save()
        {
            string error = "";
            bool ret = Validate(out error);
            if (ret)
            {
                UpdateBackgroundFiles();
                IsDirty = false;
                return ret;
            }
            else
            {
                Solution.MsgBox(error, MessageBoxButtons.OK);
                return ret;
            }
        }

        private void UpdateBackgroundFiles()
        {
            // Save the changes we need to push these out
            UpdatePicklists();
            UpdateCircuitCreation();
            UpdateCircuitParameterAliasFile();
        }

        /// <summary>
        /// Checks every row and collects all the problems rather than stopping at the first one.
        /// Rows are numbered from 1 in the empty-name message, so the third row is reported as 3.
        /// Limit fields are checked only when Limits is set. Each ignore time must parse as a
        /// double: "0.5" passes, while "" or "abc" adds an error.
        /// </summary>
        bool Validate(out string error)
        {
            string errors = "";
            bool ok = true;

            for (int i = 0; i < _Rows.Count; i++)
            {
                ParametersRow p = _Rows[i];
                if (p == null)
                    continue;

                int index = i + 1;
                if (string.IsNullOrWhiteSpace(p.ChannelName))
                {
                    errors += string.Format(Resources.ERR_CIRPARAM_NAME_EMPTY, index) + "\n";
                    ok = false;
                }

                if (p.Limits)
                {
                    if (p.LowLimit.Length == 0)
                    {
                        errors += string.Format(Resources.ERR_CIRPARAM_LOWLIMIT_EMPTY, p.ChannelName) + "\n";
                        ok = false;
                    }

                    if (p.HighLimit.Length == 0)
                    {
                        errors += string.Format(Resources.ERR_CIRPARAM_HIGHLIMIT_EMPTY, p.ChannelName) + "\n";
                        ok = false;
                    }

                    double limitTime;
                    if (p.LowLimitIgnoreTime.Length == 0 || !double.TryParse(p.LowLimitIgnoreTime, out limitTime))
                    {
                        errors += string.Format(Resources.ERR_CIRPARAM_LL_IT, p.ChannelName) + "\n";
                        ok = false;
                    }

                    if (p.HighLimitIgnoreTime.Length == 0 || !double.TryParse(p.HighLimitIgnoreTime, out limitTime))
                    {
                        errors += string.Format(Resources.ERR_CIRPARAM_HL_IT, p.ChannelName) + "\n";
                        ok = false;
                    }
                }
            }

            // The error text is empty whenever the result is true.
            error = ok ? "" : errors;
            return ok;
        }

        private struct PicklistType
        {
            public string Name;
            public string Type;

            public PicklistType(string name, string type)
            {
                Name = name;
                Type = type;
            }
        }

        /// <summary>
        /// Rebuilds the picklist from scratch. An empty setPoint takes every row. Otherwise only
        /// rows whose Setpoint matches it, ignoring case, are added. For example, "Voltage" takes
        /// rows with Setpoint "voltage". The list is then marked dirty and saved right away.
        /// </summary>
        private void UpdatePicklist(Picklist list, string setPoint)
        {
            list.Rows.Clear();

            foreach (ParametersRow row in Rows)
            {
                if (string.IsNullOrEmpty(setPoint) || string.Equals(row.Setpoint, setPoint, StringComparison.InvariantCultureIgnoreCase))
                {
                    list.Rows.Add(new PicklistRow(list, row.Name));
                }
            }

            list.IsDirty = true;
            list.Save();
        }

        private void UpdatePicklists()
        {
            // Skipped while rows are still loading, so a load never rewrites the picklists.
            if (IsLoading)
                return;

            // Update the picklists used when configuring a circuit. First is for background parameters.
            // Second is background for each setpoint type.
            PicklistType[] pl_types = new PicklistType[]
            { 
                new PicklistType("CurrentSP_h", "Current"), 
                new PicklistType("VoltageSP_h", "Voltage"),
                new PicklistType("PowerSP_h", "Power"),
                new PicklistType("ChamberSP_h", "Chamber"), 
                new PicklistType("ProfilePeakSP_h", "Profile Peak"),
                new PicklistType("CircParameters_h", ""), 
            };

            // Update the list of Circuit Parameters
            foreach (PicklistType pl in pl_types)
            {
                var list = Solution.Picklists.FindItem(pl.Name, FindItemReason.Find) as Picklist;
                if (list == null)
                {
                    // A missing picklist is created under the expected name and then filled like
                    // the existing ones.
                    list = Solution.Picklists.AddNew("", null) as Picklist;
                    list.Name = pl.Name;
                }

                UpdatePicklist(list, pl.Type);
            }
        }

        /// <summary>
        /// Brings CircuitCreation.xml in line with the rows. Each channel element is matched to a
        /// row by itestname, and its display child is added or removed to follow the row's
        /// Displayable flag. Channel elements with no matching row are deleted, or lose their
        /// display child if they have a purpose. Displayable rows that are not yet in the file are
        /// appended. The file is written only if something changed and no exception occurred.
        /// </summary>
        private bool UpdateCircuitCreation()
        {
            bool success = true;

            // Update CircuitCreation.xml
            XmlDocument doc = new XmlDocument();
            // The file location comes from the INI path under $SUPPORTDIR.
            string csfile = INI.Read("", "$SUPPORTDIR\\CircuitCreation.xml", "");
            bool save = false;

            try
            {
                Hashtable channels = new Hashtable();
                doc.Load(csfile);

                // Mark/unmark DUT parameters that aren't in the measured BRIRIBEX channel list	
                foreach (XmlElement channel in doc.SelectNodes("circuitcreate/channels/channel"))
                {
                    var display = channel.ReadChildElement<string>("display");
                    var itestname = channel.ReadChildElement<string>("itestname");
                    // Hashtable.Add throws on a repeated itestname. The catch below then turns
                    // that into failure, and the file is left unsaved.
                    channels.Add(itestname, display);

                    // check for purpose attribute
                    var purpose = channel.ReadChildElement<string>("purpose");

                    // find in channel list
                    bool found = false;
                    foreach (var row in Rows)
                    {
                        if (itestname == row.Name)
                        {
                            // remove or add display tag
                            if (row.Displayable && String.IsNullOrEmpty(display))
                            {
                                channel.WriteChildElement("display", "false");
                                save = true;
                            }
                            else if (!row.Displayable && !String.IsNullOrEmpty(display))
                            {
                                channel.RemoveChildElement("display");
                                save = true;
                            }

                            found = true;
                            break;
                        }
                    }

                    // Unmatched channels are left alone when there are no rows, so an empty list
                    // does not strip the file. Circuit-array channels are also kept.
                    if (!found && Rows.Count > 0 && !BcTS.IsCircuitArrayChannel(itestname))
                    {
                        // remove from xml if purpose = "" or remove the display tag if purpose != ""
                        if (string.IsNullOrWhiteSpace(purpose))
                        {
                            channel.ParentNode.RemoveChild(channel);
                            save = true;
                        }
                        else
                        {
                            channel.RemoveChildElement("display");
                            save = true;
                        }
                    }
                }

                XmlNode channels_node = doc.SelectSingleNode("circuitcreate/channels");
                if (channels_node != null)
                {
                    foreach (var row in Rows)
                    {
                        // The channels table holds every itestname read above, so rows already in
                        // the file are not added twice.
                        if (row.Displayable && !channels.ContainsKey(row.Name))
                        {
                            XmlNode node = doc.CreateNode(XmlNodeType.Element, "channel", "");
                            if (node != null)
                            {
                                node.WriteChildElement("itestname", row.Name);
                                node.WriteChildElement("purpose", "");
                                node.WriteChildElement("display", "false");

                                channels_node.AppendChild(node);
                                save = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                success = false;
            }

            if (success && save)
            {
                doc.Save(csfile);
            }

            return success;
        }

        /// <summary>
        /// Overwrites the alias file on every call, writing one line per row in row order. The
        /// directory is created first if it is missing.
        /// </summary>
        private void UpdateCircuitParameterAliasFile()
        {
            // Generate Alias name for each row and save to a file like this: "<name><tab><tab><alias><tab><description>\n"
            string dir = INI.Read("", "$SUPPORTDIR\\DB\\Alias", "");
            Directory.CreateDirectory(dir);

            StreamWriter sw = new
                 StreamWriter(dir + "\\CircuitParameter_h.als", false, Encoding.Default);
            foreach (ParametersRow row in Rows)
            {
                sw.WriteLine(row.Name + "\t\t" + row.Alias + "\t" + row.Description);
            }
            sw.Close();
        }

        public bool IsLoaded
        {
            get
            {
                return _Rows != null;
            }
        }

        bool _IsLoading;

        public bool IsLoading
        {
            get
            {
                return _IsLoading;
            }
        }

        LogOrderList _ChannelLOL;

        /// <summary>
        /// Runs only once; a second call returns true at once. _IsLoading suppresses the Added and
        /// Removed callbacks and the picklist updates while rows are being filled. Because _Rows is
        /// created before the try, the collection counts as loaded even if reading the channels
        /// throws, and later calls then return true.
        /// </summary>
        public bool Load()
        {
            if (IsLoaded)
                return true;

            _IsLoading = true;

            _Rows = new BindingListEx<ParametersRow>();
            _Rows.AllowNew = true;
            _Rows.ListChanged += new ListChangedEventHandler(Rows_ListChange);
            _Rows.BeforeRemove += new EventHandler<ListChangedEventArgs>(Rows_BeforeRemove);

            // load all Channel Info
            string[] dbFiles = BcTS.GetBRIRIBEXParameterDBFiles(false);
            bool success = false;
            try
            {
                string[] chans;

                chans = RDB.ChannelNames;

                foreach (string chan in chans)
                {
                    string realDBFile;

                    // A nonzero result from RDBGetDBFile means the channel has no DB file, so the
                    // channel is skipped.
                    if (RDB.RDBGetDBFile(chan, out realDBFile) != 0)
                        continue;

                    // skip non-CalcTable groups and our special groups
                    // they have their own editor(s)
                    realDBFile = Path.GetFileNameWithoutExtension(realDBFile);
                    if (realDBFile == "")
                        continue;

                    bool ok = true;
                    // Channels whose DB file is cct, userdefined, p_cct or can (ignoring case) are
                    // always accepted. For any other file, the base name must be among the
                    // parameter DB files and the channel must be a circuit-array channel.
                    if (String.Compare(realDBFile, "cct", true) != 0 &&
                        String.Compare(realDBFile, "userdefined", true) != 0 &&
                        String.Compare(realDBFile, "p_cct", true) != 0 &&
                        String.Compare(realDBFile, "can", true) != 0)
                    {
                        // only channels from BCTS background parameter files
                        ok = dbFiles.Contains<string>(realDBFile, StringComparer.OrdinalIgnoreCase) && BcTS.IsCircuitArrayChannel(chan);
                    }

                    if (ok)
                    {
                        ParametersRow row = new ParametersRow(this, chan, "", null);
                        row.Load();     // load directly to avoid marking the collection IsDirty
                        _Rows.Add(row); // add it
                        if (!lstDBFiles.Contains(realDBFile))
                            lstDBFiles.Add(realDBFile);
                    }
                }

                success = true;
            }
            catch (Exception)
            {
                // ignore, but we shouldn't be here.
            }

            _IsLoading = false;
            // This clears dirty state after filling, so a fresh load never reads as modified.
            IsDirty = false;
            return success;
        }

        /// <summary>
        /// BeforeRemove fires while the row is still at e.NewIndex, so the row can be told it is
        /// being removed.
        /// </summary>
        void Rows_BeforeRemove(object sender, ListChangedEventArgs e)
        {
            if (IsLoading)
                return;

            if (ListChangedType.ItemDeleted == e.ListChangedType)
                _Rows[e.NewIndex].Removed();
        }

        /// <summary>
        /// After loading, this notifies each newly added row through Added.
        /// </summary>
        void Rows_ListChange(object sender, ListChangedEventArgs e)
        {
            if (IsLoading)
                return;

            if (ListChangedType.ItemAdded == e.ListChangedType)
                _Rows[e.NewIndex].Added();                  
        }

        /// <summary>
        /// Tries NewParameter1, NewParameter2 and so on, and stops at the first name for which
        /// RDBGetHandle returns nonzero. For example, if the first two names return 0, the result
        /// is NewParameter3.
        /// </summary>
        public static string CreateDefaultChannelName()
        {
            string name = null;

            // First see if we can find an empty name
            int index = 1;
            while (true)
            {
                short DBID = 0;
                int Handle = 0;

                name = String.Format("NewParameter{0}", index);
                if (RDB.RDBGetHandle(name, "Channel Name", ref DBID, ref Handle) != 0)
                    break;

                index += 1;
            }

            return name;
        }
    }
}

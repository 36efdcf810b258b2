/*
 * Manages the solution's *.LIM limit files, capping how many can exist and tracking the first
 * limit flagged DefaultLim after loading. Channel updates and removals go either to every limit or
 * only to the first limit named DEFAULT. Save forces the items to be rewritten when the default
 * limit is dirty or the DB files request a forced limit save.
 */
using System.Collections.Generic;
using Console.Shared;
using System.Windows.Forms;

namespace SolutionData
{
    public class LimitCollection : SolutionFileCollection<Limit>
    {
        bool? _LegacyMode;
        Limit _Default;

        public LimitCollection()
            : base("Limits", "*.LIM", "NewLimit", false,	// items
                true, false, false,	// allow duplicate, rename, delete
                false, -1,			// allow nulls, max items
				false, 28)	// chg directory
        {
        }

        /// <summary>
        /// Refused with a message when the collection already holds calneNixLimits.MAX_LIMIT_GROUPS
        /// items, or when cloning a limit whose name has 28 or more characters.
        /// </summary>
        public override object AddNew(string SubDir, object Clone)
        {
            if (_Items.Count >= calneNixLimits.MAX_LIMIT_GROUPS)
            {
                Solution.MsgBox(string.Format(Properties.Resources.LIMIT_GROUPS_MAX, calneNixLimits.MAX_LIMIT_GROUPS));
                return null;
            }
            var limForClone = Clone as Limit;
            if (limForClone != null && limForClone.Name.Length >= 28)
            {
                Solution.MsgBox(Properties.Resources.ERR_LIMITGROUP_DUPLICATE_NAME_LENGTH);
                return null;
            }

            return base.AddNew(SubDir, Clone);
        }

        /// <summary>
        /// Wraps the single channel in one-element lists for the list overload.
        /// </summary>
        public void UpdateChannel(string ChannelName, DBFile.ChannelValues NewValues, List<IUndoItem> Undo, bool bDefaultLimOnly)
        {
            var names = new List<string>();
            var newValuess = new List<DBFile.ChannelValues>();
            names.Add(ChannelName);
            newValuess.Add(NewValues);
            UpdateChannel(names, newValuess, Undo, bDefaultLimOnly);
        }

        /// <summary>
        /// With bDefaultLimOnly, only the first limit named DEFAULT, in any letter case, is
        /// updated. If there is none, nothing changes.
        /// </summary>
        public void UpdateChannel(List<string> ChannelNames, List<DBFile.ChannelValues> NewValues, List<IUndoItem> Undo, bool bDefaultLimOnly)
        {
            foreach (var limit in List)
            {
                if (!bDefaultLimOnly || string.Compare(limit.Name, "DEFAULT", true) == 0)
                {
                    limit.UpdateChannel(ChannelNames, NewValues, Undo);
                    if (bDefaultLimOnly) return;
                }
            }
        }

        public void RemoveChannel(string ChannelName, List<IUndoItem> Undo, bool bDefaultLimOnly)
        {
            var names = new List<string>();
            names.Add(ChannelName);
            RemoveChannel(names, Undo, bDefaultLimOnly);
        }
        /// <summary>
        /// Follows the same DEFAULT-only rule as UpdateChannel.
        /// </summary>
        public void RemoveChannel(List<string> ChannelNames, List<IUndoItem> Undo, bool bDefaultLimOnly)
        {
            foreach (var limit in List)
            {
                if (!bDefaultLimOnly || string.Compare(limit.Name, "DEFAULT", true) == 0)
                {
                    limit.RemoveChannel(ChannelNames, Undo);
                    if (bDefaultLimOnly) return;
                }
            }
        }

        /// <summary>
        /// Read once from the INI value LimitsVer and then cached, with 0 passed as the fallback.
        /// Example: 3.1 or a missing value gives true, and 3.2 gives false.
        /// </summary>
        public bool LegacyMode
        {
            get
            {
                if (!_LegacyMode.HasValue)
                {
                    float LimitsVer = 0;
                    INI.INIReadFloat("", "LimitsVer", LimitsVer, ref LimitsVer, null);
                    _LegacyMode = LimitsVer < 3.2;
                }
                return _LegacyMode.Value;
            }
        }
        
        public override bool Save()
        {
            // A forced save loads the limits first. Without a load there is nothing to write, and
            // the call reports success.
            if (!IsLoaded && Solution.DBFiles.ForceSaveLimits) Load();
            if (!IsLoaded) return true;
            // force renames if DEFAULT limit has changed
            foreach (Limit l in _Items)
            {
                if (l.DefaultLim)
                {
                    _ForceSaveItems = l.IsDirty || Solution.DBFiles.ForceSaveLimits;
                    break;
                }
            }
            var retval = base.Save();
            // Reset after saving, so the forced rewrite applies only to this call.
            _ForceSaveItems = false;
            return retval;
        }

        /// <summary>
        /// Default stays null until a limit flagged DefaultLim has been loaded.
        /// </summary>
        protected override void Load()
		{
			base.Load();
            // remember default limit
            foreach (Limit l in _Items)
            {
                if (l.DefaultLim)
                {
                    _Default = l;
                    break;
                }
            }
		}

        public Limit Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// Forwards the channel to every loaded limit, and does nothing before the items list
        /// exists.
        /// </summary>
        public void ClearUndoRedoDeactivated(string sChannelName)
        {
            if (_Items == null) return;
            foreach (var limitItem in _Items)
            {
                limitItem.ClearUndoRedoDeactivated(sChannelName);
            }
        }
    }
}

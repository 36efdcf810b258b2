/*
 * Presents the single BlackBoxSettings object through the ISolutionCollection shape as a
 * one-element list, created and loaded from the INI file on first access to Items. Settings,
 * UndoManager and IsDirty all go through Items, so reading any of them triggers that load. Save
 * delegates to the settings, and adding or removing items is not supported.
 */
using System;
using System.Collections.Generic;

namespace SolutionData
{
    public class BlackBoxSettingsCollection : ISolutionCollection
    {
        List<BlackBoxSettings> _Items = null;
        public object Items
        {
            get
            {
                if (_Items == null)
                {
                    _Items = new List<BlackBoxSettings>();
                    var Settings = new BlackBoxSettings();
                    Settings.Load();
                    _Items.Add(Settings);
                }
                return _Items;
            }
        }

        public BlackBoxSettings Settings { get { return (Items as List<BlackBoxSettings>)[0]; } }

        public Console.Shared.UndoManager UndoManager
        {
            get { return Settings.UndoManager; }
        }

        public bool IsDirty
        {
            get { return Settings.IsDirty; }
            // Assignments are ignored; the dirty state is cleared only by a successful
            // Settings.Save.
            set { }
        }

        // Clipboard operations
        public string CopyPasteFormat { get { return ""; } }

        public object AddNew(string SubDir, object Clone) { throw new NotImplementedException(); }
        public object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find)
        {
            return null;
        }
        public void Remove(object Item) { throw new NotImplementedException(); }


        public bool Save()
        {
            return Settings.Save();
        }
    }
}

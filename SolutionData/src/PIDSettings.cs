/*
 * Keeps a set of designer settings stored as INI entries, with undo tracking and find-and-replace
 * over its text fields. PIDSettingsCollection wraps one PIDSettings object so it can sit beside
 * other solution collections. That object is created and loaded from the INI on first access to
 * Items, and every other member either forwards to it or refuses the operation. Each property
 * setter records an undo entry and raises a change notification. Load and Save move the backing
 * fields to and from the INI without doing either. FindHelper writes replacements back through
 * those setters, so replacements can be undone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Console.Shared;

namespace SolutionData
{
    // collection to match one entry in -settings.ini
    public class PIDSettingsCollection : ISolutionCollection
    {

        /// <summary>
        /// Null until Items is first read; afterwards it holds a single loaded PIDSettings.
        /// </summary>
        private List<PIDSettings> _Items;


        // first item is the singletong that matches settings.ini
        public object Items
        {
            get
            {
                // Because creation is lazy, the INI is read the first time Items, Settings,
                // UndoManager or IsDirty is used.
                if (_Items == null)
                {
                    _Items = new List<PIDSettings>();

                    var s = new PIDSettings();
                    s.Load();

                    _Items.Add(s);
                }

                return _Items;
            }
        }


        // straight accessor
        public PIDSettings Settings { get { return (Items as List<PIDSettings>)[0]; } }


        // ISolutionCollection
        public UndoManager UndoManager { get { return Settings.UndoManager; } }
        /// <summary>
        /// The dirty state belongs to the settings' undo manager, so assignments here are dropped.
        /// </summary>
        public bool IsDirty { get { return Settings.IsDirty; } set {  /* ignore */ } }
        public string CopyPasteFormat { get { return ""; } }
        /// <summary>
        /// Only the one settings object exists, so adding or removing items is refused.
        /// </summary>
        public object AddNew(string SubDir, object Clone) { throw new NotSupportedException(); }
        public object FindItem(string SubDirAndName, FindItemReason Reason = FindItemReason.Find) { return null; }
        public void Remove(object Item) { throw new NotSupportedException(); }

        /// <summary>
        /// Checks the backing list rather than Settings, which would create and load the object
        /// just to save it; with nothing loaded there is nothing to write.
        /// </summary>
        public bool Save() { if (_Items != null && _Items.Count > 0) Settings.Save(); return true; }

    }


    // Settings for Power Interface Designer (PID)
    public class PIDSettings : INotifyPropertyChangedImpl
    {

        /// <summary>
        /// Receives the undo entries from the property setters; its dirty flag serves as this
        /// object's dirty flag.
        /// </summary>
        private UndoManager _UndoManager = new UndoManager();
        public UndoManager UndoManager { get { return _UndoManager; } }
        public bool IsDirty { get { return UndoManager.IsDirty; } set { UndoManager.IsDirty = value; } }


        #region Fields

        private string _HS1Label = "";
        public string HS1Label
        {
            get { return _HS1Label; }
            set
            {
                // Only a real change is recorded, so assigning the same text adds no undo step.
                // The undo entry is built before the assignment so it captures the old value.
                if (string.Compare(_HS1Label, value) != 0)
                {
                    var undo = new UndoPropertyChange(this, "HS1Label", _HS1Label, value);
                    _HS1Label = value;
                    UndoManager.Add(undo);
                    NotifyPropertyChanged("HS1Label");
                }
            }
        }


        private string _HS2Label = "";
        public string HS2Label
        {
            get { return _HS2Label; }
            set
            {
                if (string.Compare(_HS2Label, value) != 0)
                {
                    var undo = new UndoPropertyChange(this, "HS2Label", _HS2Label, value);
                    _HS2Label = value;
                    UndoManager.Add(undo);
                    NotifyPropertyChanged("HS2Label");
                }
            }
        }


        private bool _TemplateCommandVisibility = false;
        public bool TemplateCommandVisibility
        {
            get
            {
                return _TemplateCommandVisibility;
            }
            set
            {
                if (_TemplateCommandVisibility != value)
                {
                    var undo = new UndoPropertyChange(this, "TemplateCommandVisibility", _TemplateCommandVisibility, value);
                    _TemplateCommandVisibility = value;
                    UndoManager.Add(undo);
                    NotifyPropertyChanged("TemplateCommandVisibility");
                }
            }
        }

        private bool _InternalPIDs = false;
        public bool InternalPIDs
        {
            get
            {
                return _InternalPIDs;
            }
            set
            {
                if (_InternalPIDs != value)
                {
                    var undo = new UndoPropertyChange(this, "InternalPIDs", _InternalPIDs, value);
                    _InternalPIDs = value;
                    UndoManager.Add(undo);
                    NotifyPropertyChanged("InternalPIDs");
                }
            }
        }

        private bool _DisableSoftpanelSlider = false;
        public bool DisableSoftpanelSlider
        {
            get
            {
                return _DisableSoftpanelSlider;
            }
            set
            {
                if (_DisableSoftpanelSlider != value)
                {
                    var undo = new UndoPropertyChange(this, "DisableSoftpanelSlider", _DisableSoftpanelSlider, value);
                    _DisableSoftpanelSlider = value;
                    UndoManager.Add(undo);
                    NotifyPropertyChanged("DisableSoftpanelSlider");
                }
            }
        }



        #endregion


        /// <summary>
        /// Assigns the backing fields directly so loading raises no notifications and records no
        /// undo steps. Clearing the history then makes the loaded state the starting point.
        /// </summary>
        public void Load()
        {
            _HS1Label = INI.Read("HS1Label", "", "");
            _HS2Label = INI.Read("HS2Label", "", "");
            _TemplateCommandVisibility = INI.ReadBOOL("TemplateCommandVisibility", false, "");
            _InternalPIDs = INI.ReadBOOL("InternalPIDs", false, "");
            _DisableSoftpanelSlider = INI.ReadBOOL("DisableSoftpanelSlider", false, "");
            UndoManager.Clear();
        }


        /// <summary>
        /// Booleans are written as TRUE or FALSE, and the dirty flag is cleared only after all five
        /// writes.
        /// </summary>
        public void Save()
        {
            INI.Write(null, "HS1Label", _HS1Label);
            INI.Write(null, "HS2Label", _HS2Label);
            INI.Write(null, "TemplateCommandVisibility", _TemplateCommandVisibility ? "TRUE" : "FALSE");
            INI.Write(null, "InternalPIDs", _InternalPIDs ? "TRUE" : "FALSE");
            INI.Write(null, "DisableSoftpanelSlider", _DisableSoftpanelSlider ? "TRUE" : "FALSE");
            UndoManager.IsDirty = false;
        }


        /// <summary>
        /// Only the two label strings are searched; the boolean settings take no part in find or
        /// replace.
        /// </summary>
        public void Find(FindParams Params, List<FindItem> Found)
        {
            FindHelper(Params, Found, "HS1Label", HS1Label);
            FindHelper(Params, Found, "HS2Label", HS2Label);
        }


        /// <summary>
        /// For each search text, either replaces the matches and writes the result back, or reports
        /// the field once for every search text that matches. FieldName must name a public property
        /// of this type, because the replacement is assigned by reflection through that property's
        /// setter, which records undo and notifies.
        /// </summary>
        public void FindHelper(FindParams Params, List<FindItem> Found, string FieldName, string Value)
        {
            foreach (string SearchText in Params.SearchText)
            {
                var Matches = Console.Shared.FindHelper.FindChanInLine(Value, SearchText, Params.FindType);
                if (Matches != null && Matches.Count > 0)
                {
                    if (Params.IsReplacing)
                    {
                        var s = Value;
                        // Each later search text is matched against the text already replaced, so
                        // several search texts in one pass build on each other's results.
                        Console.Shared.FindHelper.ReplaceChanInLine(ref s, SearchText, Params.ReplaceText, Matches);

                        var prop = GetType().GetProperty(FieldName);
                        prop.SetValue(this, s);
                        Value = s;

                        Params.ReplaceCount += Matches.Count;
                    }
                    else
                    {
                        FindItem Item = new FindItem();
                        // No item object is attached; the description names the class and field,
                        // e.g. "PIDSettings: HS2Label".
                        Item.Item = null;
                        Item.Text = Value;
                        Item.Description = GetType().Name + ": " + FieldName;
                        Found.Add(Item);
                    }
                }
            }
        }

    }


}

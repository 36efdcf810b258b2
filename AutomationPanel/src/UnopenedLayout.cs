using Console.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Console
{
    /// <summary>
    /// Represents a layout that is not currently opened.
    /// </summary>
    public class UnopenedLayout : IPropertiesObject
    {
        /// <summary>
        /// The full path to the layout on disk.
        /// </summary>
        public string FilePath = null;
        /// <summary>
        /// The name of the file without the directory.
        /// </summary>
        public string Name = null;

        private LayoutForm _lf = null;
        private bool _Loaded = false;

        /// <summary>
        /// Returns the LayoutForm instance, if it was loaded.
        /// </summary>
        public object GetObject() => _lf;

        public bool Loaded => _Loaded;

        /// <summary>
        /// Returns True if the layout was loaded
        /// </summary>
        public bool Load()
        {
            // Exceptions are swallowed, so a failed read returns false. If NewLayout succeeded
            // before the failure, the half-read form is closed at once and never saved.
            bool rt = false;
            try
            {
                XmlDocument inifile = new XmlDocument();
                inifile.Load(this.FilePath);
                XmlNode top = inifile.SelectSingleNode("Layout");
                _lf = Program.mainWnd.NewLayout();
                _lf.ReadWrite(true, top);
                // Cleared after reading so that Unload only saves changes made after the layout
                // was read.
                _lf.IsDirty = false;
                rt = true;
            }
            catch (Exception)
            {
                if (_lf != null)
                {
                    _lf.IsDirty = false;
                    Unload();
                }
            }
            // Set even when loading failed, so Loaded means a load was attempted, not that it
            // succeeded.
            _Loaded = true;
            return rt;
        }


        /// <summary>
        /// Unloads the layout which also saves it if changes have been made.
        /// </summary>
        public void Unload()
        {
            if(_lf == null)
                return;
            try
            {
                //save first...
                if(this.Loaded && _lf.IsDirty)
                {
                    _lf.Save(this.FilePath, false);
                }
                //remove automation objects
                foreach(var childForm in _lf.Panels)
                {
                    if(childForm.Panel != null)
                    {
                        var objs = new List<object>();
                        objs.Add(childForm.Panel);
                        // Collects the panel and every object reachable through it, so each one is
                        // removed from AutomatedProperties.
                        GetSubObjects(childForm.Panel, objs);
                        foreach(object obj in objs)
                        {
                            var acsupport = obj as IAutomationSupport;
                            if (acsupport != null)
                                AutomatedProperties.Remove(acsupport);
                        }
                    }
                }

                // An exception in any earlier step skips these calls and leaves _lf set.
                _lf.Close();
                _lf.Dispose();
                _lf = null;
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Walks depth-first, adding each parent before its children. It only follows properties
        /// marked ConsoleBrowsableObjects whose value is an IEnumerable&lt;object&gt;; null values
        /// and other types are skipped.
        /// </summary>
        private void GetSubObjects(object o, List<object> SubObjects)
        {
            var props = o.GetType().GetProperties().Where(p => System.Attribute.IsDefined(p,
                typeof(ConsoleBrowsableObjectsAttribute)));
            foreach(var prop in props)
            {
                if(!(prop.GetValue(o, null) is IEnumerable<object> plist))
                    continue;
                foreach (var subObj in plist)
                {
                    SubObjects.Add(subObj);
                    GetSubObjects(subObj, SubObjects);
                }
            }
        }

    }

    /// <summary>
    /// List of the layouts that are not currently opened.
    /// </summary>
    public class UnopenedLayouts : List<UnopenedLayout>
    {
        /// <summary>
        /// Rebuilds the list from scratch. Files whose name without extension matches an already
        /// open layout are left out.
        /// </summary>
        public void Load()
        {
            this.Clear();
            var main = Program.mainWnd;

            string dir = Shared.INI.Read(null, "$SUPPORTDIR\\Layouts", "");
            //search the layouts directory for files and add them to the list.
            //skip files that already correspond to layouts that have already been loaded.
            var files = System.IO.Directory.EnumerateFiles(dir, "*.layout");
            foreach(var fpath in files) {
                var name = System.IO.Path.GetFileNameWithoutExtension(fpath);
                LayoutForm child = main.FindLayoutByFileName(name);
                if(child == null)
                {
                    UnopenedLayout unopened = new UnopenedLayout();
                    unopened.FilePath = fpath;
                    unopened.Name = name;
                    this.Add(unopened);
                }
            }
        }
        /// <summary>
        /// Each layout saves its pending changes as it unloads; the list is emptied afterwards.
        /// </summary>
        public void Unload()
        {
            foreach(var lay in this)
                lay.Unload();
            Clear();
        }
    }
}

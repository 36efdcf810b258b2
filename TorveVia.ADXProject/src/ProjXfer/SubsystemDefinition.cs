using System;
using System.Collections.Generic;
using System.Text;
using TorveVia.ADXProject;
using TorveVia.ADXProject.ProjXfer;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Subsystem information.
    /// </summary>
    internal class SubsystemDefinition : Definition, IDisposable
    {
        #region Constant
        private const string K_FILEID_SUBSYSTEMINFO = "SubsystemInfo";
        private const string K_FILEID_SUBSYSTEMEXTENDEDINFO = "SubsystemExtendedInfo";
        private const string K_FULLPATH_DELIMITER = "/";
        private const string K_SUBSYSTEM_REPLACED = "_";
        #endregion

        #region Member Variables
        /// <summary>
        /// Indicates disposed.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Resource management for SubsystemDefManager class.
        /// </summary>
        private SubsystemDefManager _SubsystemDefManager;
        /// <summary>
        /// ID in source.
        /// </summary>
        private string _IDInSource = string.Empty;
        /// <summary>
        /// Full path of subsystem in info file.
        /// </summary>
        private string _FullPathInInfo = string.Empty;
        /// <summary>
        /// Name of subsystem in info file.
        /// </summary>
        private string _NameInInfo = string.Empty;
        /// <summary>
        /// Full path of subsystem in the header line.
        /// </summary>
        private string _FullPathInHeader = string.Empty;
        /// <summary>
        /// Name of subsystem in the header line.
        /// </summary>
        private string _NameInHeader = string.Empty;
        /// <summary>
        /// ID of parent in source.
        /// </summary>
        private string _ParentIDInSource = string.Empty;
        /// <summary>
        /// Label of ADX label.
        /// </summary>
        private string _Label = string.Empty;
        /// <summary>
        /// Specifies whether parent is enabled.
        /// </summary>
        private bool _ParentEnabled;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Hide default constructor.
        /// </summary>
        private SubsystemDefinition()
            : base()
        {
        }

        /// <summary>
        /// Initialize a new instance of the SubsystemDefinition class.
        /// </summary>
        /// <param name="owner">Resource management for SubsystemDefManager class.</param>
        public SubsystemDefinition(SubsystemDefManager owner)
            : base()
        {
            // The manager's namer is shared, so name uniqueness holds across all subsystems of the
            // manager.
            _SubsystemDefManager = owner;
            Namer = _SubsystemDefManager.Namer;
        }

        /// <summary>
        /// Clear up enviroment called by Dispose() method.
        /// </summary>
        /// <param name="disposing">Specifies whether Dispose() method was called.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    _SubsystemDefManager = null;
                }
                disposedValue = true;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Resource management - read-only.
        /// </summary>
        public SubsystemDefManager Owner
        {
            get
            {
                return _SubsystemDefManager;
            }
        }

        /// <summary>
        /// Get the unique ID as a key - read-only.
        /// </summary>
        public override string Key
        {
            // The key is IDInSource, so changing IDInSource after the definition is added to a
            // keyed manager changes its key.
            get { return _IDInSource; }
        }

        /// <summary>
        /// ID in source.
        /// </summary>
        public string IDInSource
        {
            get { return _IDInSource; }
            set
            {
                if (_IDInSource != value)
                {
                    _IDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Full path on model.
        /// </summary>
        public string FullPathOnModel
        {
            // The info-file value takes precedence; the header value is used only while the info
            // path is empty.
            get
            {
                if (string.IsNullOrEmpty(_FullPathInInfo))
                {
                    return _FullPathInHeader;
                }
                else
                {
                    return _FullPathInInfo;
                }
            }
            set
            {
                // The setter writes to whichever field the getter currently reads, so an empty
                // info path never becomes filled through here.
                if (string.IsNullOrEmpty(_FullPathInInfo))
                {
                    FullPathInHeader = value;
                }
                else
                {
                    FullPathInInfo = value;
                }
            }
        }

        /// <summary>
        /// Name on model.
        /// </summary>
        public string NameOnModel
        {
            get
            {
                if (string.IsNullOrEmpty(_NameInInfo))
                {
                    return _NameInHeader;
                }
                else
                {
                    return _NameInInfo;
                }
            }
            set
            {
                if (string.IsNullOrEmpty(_NameInInfo))
                {
                    NameInHeader = value;
                }
                else
                {
                    NameInInfo = value;
                }
            }
        }

        /// <summary>
        /// Full path of subsystem in info file.
        /// </summary>
        public string FullPathInInfo
        {
            get { return _FullPathInInfo; }
            set
            {
                if (_FullPathInInfo != value)
                {
                    _FullPathInInfo = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Name of subsystem in info file.
        /// </summary>
        public string NameInInfo
        {
            get { return _NameInInfo; }
            set
            {
                if (_NameInInfo != value)
                {
                    _NameInInfo = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Full path of subsystem in the header line.
        /// </summary>
        public string FullPathInHeader
        {
            get { return _FullPathInHeader; }
            set
            {
                if (_FullPathInHeader != value)
                {
                    _FullPathInHeader = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Name of subsystem in the header line.
        /// </summary>
        public string NameInHeader
        {
            get { return _NameInHeader; }
            set
            {
                if (_NameInHeader != value)
                {
                    _NameInHeader = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Adx name used when transfer to information file.
        /// </summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                if (Name != value)
                {
                    if (Namer != null)
                    {
                        // Renaming keeps the namer in step by removing the old name and
                        // registering the new one; a name that clashes throws and leaves the old
                        // name in place.
                        if (Namer.ValidateUniqueName(value) == UniqueType.Unique)
                        {
                            Namer.Remove(this);
                            base.Name = value;
                            Namer.Add(this);
                        }
                        else
                        {
                            throw new ArgumentException();
                        }
                    }
                    else
                    {
                        base.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// ID of parent in source.
        /// </summary>
        public string ParentIDInSource
        {
            get { return _ParentIDInSource; }
            set
            {
                if (_ParentIDInSource != value)
                {
                    _ParentIDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Label of ADX label.
        /// </summary>
        public string Label
        {
            get { return _Label; }
            set
            {
                if (_Label != value)
                {
                    _Label = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Specifies whether parent is enabled.
        /// </summary>
        public bool ParentEnabled
        {
            get { return _ParentEnabled; }
            set
            {
                if (_ParentEnabled != value)
                {
                    _ParentEnabled = value;
                    IsDirty = true;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Load a definition from a file.
        /// </summary>
        /// <param name="file">BEBFile object.</param>
        /// <returns>true if loaded successfully.</returns>
        public override bool Load(BEBFile file)
        {
            // Read Subsystem Info
            string[] array = ReadLine(file, K_FILEID_SUBSYSTEMINFO, 6, false);
            // Fields are read in the same order Save writes them, with index 0 holding the record
            // identifier.
            IDInSource = array[1];
            FullPathInHeader = array[2];
            NameInHeader = array[3];
            Name = array[4];
            ParentIDInSource = array[5];
            Label = array[6];

            // Model index
            string[] ids = _IDInSource.Split('.');
            // The model index comes from the first dot-separated part of the ID minus its first
            // character, so an ID like "m2.root" gives 2; a non-numeric part throws.
            ModelIndex = Convert.ToInt32(ids[0].Substring(1));

            // Read Subsystem Extended Info
            string line = string.Empty;
            // After the main record comes either "End" or one extended-info record followed by its
            // own end line; end of file here is invalid.
            if (!file.ReadLine(ref line))
            {
                throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
            }
            if (line != "End")
            {
                array = CommonUtil.SplitCommaLine(line);
                if (array[0] != K_FILEID_SUBSYSTEMEXTENDEDINFO)
                {
                    throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier, array[0]), file.FilePath);
                }
                FullPathInInfo = array[1];
                NameInInfo = array[2];
                ReadEndLine(file);
            }

            return true;
        }

        /// <summary>
        /// Save a definition to a file.
        /// </summary>
        /// <param name="file">BEBFile object.</param>
        public override void Save(BEBFile file)
        {
            if (file == null)
            {
                return;
            }
            try
            {
                var sb = new StringBuilder(K_FILEID_SUBSYSTEMINFO);
                AppendValue(sb, _IDInSource);
                AppendValue(sb, _FullPathInHeader);
                AppendValue(sb, _NameInHeader);
                AppendValue(sb, Name);
                AppendValue(sb, _ParentIDInSource);
                AppendValue(sb, _Label);
                file.WriteLine(sb.ToString());

                // Subsystem Extended Info
                if (file.FileVersion > 1)
                {
                    sb.Clear();
                    AppendValue(sb, K_FILEID_SUBSYSTEMEXTENDEDINFO);
                    // Path and name are quoted, so commas inside them survive SplitCommaLine on
                    // reload.
                    AppendValue(sb, "\"" + _FullPathInInfo + "\"");
                    AppendValue(sb, "\"" + _NameInInfo + "\"");
                    file.WriteLine(sb.ToString());
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Copy from source definition.
        /// </summary>
        /// <param name="definition">Source definition.</param>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null)
            {
                return;
            }
            SubsystemDefinition newDefinition = definition as SubsystemDefinition;
            // A definition of another type makes newDefinition null, and nothing is copied.
            if (newDefinition == null || newDefinition == this)
            {
                return;
            }

            base.CopyFrom(definition);
            // Name and Owner are not copied here, so the target keeps its own unique name.
            IDInSource = newDefinition.IDInSource;
            FullPathInHeader = newDefinition.FullPathInHeader;
            NameInHeader = newDefinition.NameInHeader;
            ParentIDInSource = newDefinition.ParentIDInSource;
            Label = newDefinition.Label;
            ParentEnabled = newDefinition.ParentEnabled;
            FullPathInInfo = newDefinition.FullPathInInfo;
            NameInInfo = newDefinition.NameInInfo;
        }

        /// <summary>
        /// Initialize NameInHeader.
        /// </summary>
        /// <param name="firstTry">Specifies first try.</param>
        /// <returns>true if Name is set.</returns>
        public override bool InitName(bool firstTry)
        {
            // Commas and spaces are replaced because names are written to a comma-separated file;
            // "a b,c" becomes "a_b_c".
            var name = _NameInHeader.Replace(',', '_');
            name = name.Replace(' ', '_');
            bool result = false;
            // On the first pass only the clean name is claimed and a clash leaves the name unset;
            // the second pass fills any still-empty name with a namer-made unique variant.
            if (firstTry)
            {
                if (!Namer.Contains(name))
                {
                    base.Name = name;
                    this.Namer.Add(this);
                    result = true;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(this.Name))
                {
                    base.Name = this.Namer.GetUniqueName(name);
                    this.Namer.Add(this);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Load a subsystem definition from subsytem information from from text buffer.
        /// </summary>
        /// <param name="lineText">Target full path of the subsystem.</param>
        /// <param name="modelIndex">Model index.</param>
        /// <returns>true if succeedded.</returns>
        public bool LoadHeaderTextLine(string lineText, int modelIndex)
        {
            try
            {
                // Model
                ModelIndex = modelIndex;

                //// IDInSource
                int startPos = 0;
                int endPos = 0;

                // IDInSource is taken between the first "<" and the first ">", and lower-cased
                // before conversion.
                startPos = lineText.IndexOf("<");
                if (startPos < 0)
                {
                    return false;
                }

                endPos = lineText.IndexOf(">");
                if (endPos < 0)
                {
                    return false;
                }

                if (startPos >= endPos)
                {
                    return false;
                }

                var substring = lineText.Substring( // case sensitive
                    startPos + 1, endPos - startPos - 1);
                IDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, substring.ToLower());

                //// Path, Name
                startPos = lineText.IndexOf(":");
                // The last character is dropped, so for "* '<Root>' : (None)" the path is "(None"
                // after trimming.
                endPos = lineText.Length - 1;
                if (endPos < 1)
                {
                    return false;
                }
                substring = lineText.Substring(
                    startPos + 1, endPos - startPos);
                FullPathInHeader = substring.Trim();
                // The name starts as the full path and is trimmed to the part after the parent by
                // ValidateParent.
                NameInHeader = _FullPathInHeader;
                FullPathInInfo = string.Empty;
                NameInInfo = string.Empty;
                Label = _NameInHeader;
                ParentIDInSource = string.Empty;
                ParentEnabled = false;

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Validate parent IDInSource from information.
        /// </summary>
        /// <param name="subsystemDefinition">Source SubsystemDefinition object to validate.</param>
        protected void ValidateParent(SubsystemDefinition subsystemDefinition)
        {
            // not a case: parent is determined
            if (_ParentEnabled)
            {
                return;
            }

            // not a case: model index unexpected
            if (ModelIndex != subsystemDefinition.ModelIndex)
            {
                return;
            }

            // not a case: already set
            if (_ParentIDInSource != subsystemDefinition.ParentIDInSource)
            {
                return;
            }

            var parentFullPath = subsystemDefinition.NameOnModel + K_FULLPATH_DELIMITER;
            // Each match strips one leading path segment; once no "/" remains, the nearest parent
            // has been found and the subsystem is fixed.
            if (_NameInHeader.IndexOf(parentFullPath) == 0)
            {
                ParentIDInSource = subsystemDefinition.IDInSource;
                NameInHeader = _NameInHeader.Substring(parentFullPath.Length);
                Label = _NameInHeader;
                if (_NameInHeader.IndexOf(K_FULLPATH_DELIMITER) < 0)
                {
                    // parent is determined.
                    ParentEnabled = true;
                }
            }
        }
        #endregion
    }
}

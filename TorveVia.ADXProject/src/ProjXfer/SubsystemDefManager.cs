using System;
using TorveVia.ADXProject;
using TorveVia.ADXProject.ProjXfer;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// Manage all subsystem definitions.
    /// </summary>
    internal class SubsystemDefManager : DefinitionManager<SubsystemDefinition>, IDisposable
    {
        #region Constants
        private const string K_FILEID_SUBSYSTEM = "Subsystem";
        private const string K_ID_DELIMITER = ".";
        private const string K_SUBSYSTEMID_ROOT = "root";
        private const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
        private const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";
        private const string K_SUBSYSTEMID_IO = "IO";
        #endregion

        #region Member Variables
        /// <summary>
        /// Indicates disposed.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// The array of the number of Subsystem.
        /// </summary>
        private Array _SubsystemType;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Hide default constructor.
        /// </summary>
        private SubsystemDefManager()
            : base(null)
        {
        }

        /// <summary>
        /// Initialize a new instance of the SubsystemDefManager class.
        /// </summary>
        /// <param name="owner">Model definition.</param>
        public SubsystemDefManager(ModelDefinition owner)
            : base(owner)
        {
            // Each manager owns its own namer, which all its definitions share.
            Namer = new UniqueNamer();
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
                disposedValue = true;
            }
        }
        #endregion 

        #region Properties
        /// <summary>
        /// Maximum Model Index - read-only.
        /// </summary>
        public int MaxModelIndex
        {
            get
            {
                // The result is at least 1 even when there are no definitions, so the type array
                // always has an element.
                int maxModelIndex = 1;
                foreach (SubsystemDefinition subsystemDefinition in Values)
                {
                    if (subsystemDefinition.ModelIndex > maxModelIndex)
                    {
                        maxModelIndex = subsystemDefinition.ModelIndex;
                    }
                }
                return maxModelIndex;
            }
        }

        /// <summary>
        /// FileID - read-only.
        /// </summary>
        protected override string FileID
        {
            get
            {
                return K_FILEID_SUBSYSTEM;
            }
        }

        /// <summary>
        /// The array of the number of Subsystem.
        /// </summary>
        protected Array SubsystemType
        {
            get
            {
                return _SubsystemType;
            }
            set
            {
                _SubsystemType = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Load definitions from a file in specific format.
        /// </summary>
        /// <param name="file">BEBFile object.</param>
        public override void Load(BEBFile file)
        {
            base.Load(file);
            UpdateSubsystemType();
        }

        /// <summary>
        /// Get subsystem name from IDInSource.
        /// </summary>
        /// <param name="iDInSource">Subsystem ID.</param>
        /// <returns>subsystem name.</returns>
        public string GetSubsystemName(string iDInSource)
        {
            try
            {
                // Unknown IDs fall back to the root of the model, taken as the text up to the
                // first "."; for "m2.sub" that is "m2.root". With no dot, the result is empty.
                return this[iDInSource].Name;
            }
            catch (Exception)
            {
                int index = iDInSource.IndexOf(K_ID_DELIMITER);
                if (index > -1)
                {
                    string rootID = iDInSource.Substring(0, index + 1) + K_SUBSYSTEMID_ROOT;
                    SubsystemDefinition rootDef = ItemOf(rootID);
                    if (rootDef != null)
                    {
                        return rootDef.Name;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The number of Subsystem at specific index.
        /// </summary>
        /// <param name="systemIndex">index of model.</param>
        /// <returns>count of Subsystem Definition.</returns>
        public int GetSubsystemType(int systemIndex)
        {
            // The array is 1-based, so valid indexes run from 1 to MaxModelIndex; index 0 is
            // rejected.
            if (systemIndex < 1 || systemIndex > _SubsystemType.GetUpperBound(0))
            {
                throw new ArgumentOutOfRangeException("systemIndex");
            }
            return Convert.ToInt32(_SubsystemType.GetValue(systemIndex));
        }

        /// <summary>
        /// Get root name in model.
        /// </summary>
        /// <param name="modelIndex">model index.</param>
        /// <returns>root name in the model.</returns>
        public string GetRootName(int modelIndex)
        {
            string idInSource = CommonUtil.GetModelID(modelIndex) + K_ID_DELIMITER + K_SUBSYSTEMID_ROOT;
            SubsystemDefinition rootDef = ItemOf(idInSource);
            if (rootDef != null)
            {
                return rootDef.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Add empty subsystem.
        /// </summary>
        /// <param name="systemIndex">index of model.</param>
        public void AddEmptySubsystem(int systemIndex)
        {
            try
            {
                var definition = CreateDefinition();
                // Builds a root placeholder from a synthetic header line in the format
                // LoadHeaderTextLine parses.
                if (definition.LoadHeaderTextLine("* '<Root>' : (None)", systemIndex))
                {
                    this.Add(definition);
                    // The name is set only after Add because the Name setter checks the shared
                    // namer.
                    definition.Name = definition.IDInSource;
                }
                else
                {
                    definition.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a new empty definition.
        /// </summary>
        /// <returns>SubsystemDefinition object.</returns>
        protected override SubsystemDefinition CreateDefinition()
        {
            return new SubsystemDefinition(this);
        }

        /// <summary>
        /// Copy from source definition manager.
        /// </summary>
        /// <param name="manager">Source definition manager.</param>
        /// <param name="preprocess">Specifies whether preprocess only.</param>
        protected override void CopyFrom(DefinitionManager<SubsystemDefinition> manager, bool preprocess)
        {
            if (preprocess)
            {
                SubsystemDefManager newManager = manager as SubsystemDefManager;
                // Only the type table is carried over in preprocess; definitions are copied
                // elsewhere.
                if (newManager.SubsystemType != null)
                {
                    SubsystemType = newManager.SubsystemType.Clone() as Array;
                }
            }
        }

        /// <summary>
        /// The number of subsystem added by countermeasure for VirtualBus.
        /// </summary>
        /// <param name="modelIndex">model index.</param>
        /// <returns>the number of subsystems.</returns>
        protected int GetSubsystemDefinitionCount(int modelIndex)
        {
            int count = 0;
            foreach (SubsystemDefinition subsystemDefinition in Values)
            {
                if (subsystemDefinition.ModelIndex == modelIndex)
                {
                    string pathOnModel = subsystemDefinition.FullPathOnModel;
                    // Global storage-class and IO pseudo-subsystems are not counted as real
                    // subsystems.
                    if (!pathOnModel.StartsWith(K_STORAGECLASS_EXPORTEDGLOBAL) &&
                        !pathOnModel.StartsWith(K_STORAGECLASS_SIMULINKGLOBAL) &&
                        !pathOnModel.StartsWith(K_SUBSYSTEMID_IO))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Update subsystem type.
        /// </summary>
        protected void UpdateSubsystemType()
        {
            // A 1-based int array sized to MaxModelIndex, so each model index maps directly to a
            // slot.
            SubsystemType = Array.CreateInstance(typeof(int), new int[] {MaxModelIndex}, new int[] {1});
            for (int modelIndex = 1; modelIndex <= _SubsystemType.Length; modelIndex++)
            {
                // A model with more than one real subsystem is type 1, otherwise 0; a model with
                // only its root gives 0.
                if (GetSubsystemDefinitionCount(modelIndex) > 1)
                {
                    _SubsystemType.SetValue(1, modelIndex);
                }
                else
                {
                    _SubsystemType.SetValue(0, modelIndex);
                }
            }
        }
        #endregion
    }
}

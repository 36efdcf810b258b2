using System;

namespace TorveVia.ADXProject.ProjXfer {
    /// <summary>
    /// This class provides the method to Load/Save SFunctionDefinition information.
    /// </summary>
    internal class SFunctionDefManager : DefinitionManager<SFunctionDefinition> {
        #region Definition constraint

        /// <summary>
        /// File ID for SFunctionDefinitions
        /// </summary>
        private const string K_FILEID_SFUNCTION = "SFunction";

        #endregion Definition constraint

        #region Member Variables

        /// <summary>
        /// true iff object is already disposed
        /// </summary>
        private bool disposedValue = false;

        #endregion Member Variables

        #region Constructor/Destructor

        /// <summary>
        /// This Constructor for TMP\Projectxx\ProjectxxMsg.IOMap
        /// BlockDM is SystemDM's BlockDM
        /// </summary>
        /// <param name="owner">ModelDefinition instance as owner</param>
        /// <exception cref="ArgumentNullException">owner is null</exception> 
        /// <exception cref="ArgumentNullException">owner.SigDM is null</exception> 
        /// <exception cref="ArgumentException">Invalid owner</exception>
        private SFunctionDefManager() : base(null) {
        }

        /// <summary>
        /// This Constructor for TMP\Projectxx\ModelName.IOSigInfo
        /// BlockDM is ModelDefinitio's BlockDM
        /// </summary>
        /// <param name="owner">ModelDefinition instance as owner</param>
        /// <exception cref="ArgumentNullException">owner is null</exception> 
        /// <exception cref="ArgumentNullException">owner.SigDM is null</exception> 
        /// <exception cref="ArgumentException">Invalid owner</exception>
        public SFunctionDefManager(ModelDefinition owner) : base(owner) {
            // Each manager owns one namer; its definitions share it to keep names unique.
            Namer = new UniqueNamer();
        }

        /// <summary>
        /// Release all resources used by this object.
        /// </summary>
        /// <param name="disposing">true iff this was called by Dispose()</param>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (!this.disposedValue) {
                this.disposedValue = true;
            }
        }

        #endregion Constructor/Destructor

        #region Properties

        /// <summary>
        /// File ID for this Manager.
        /// </summary>
        protected override string FileID => K_FILEID_SFUNCTION;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates a new SFunctionDefinition instance.
        /// </summary>
        /// <returns>A newly created SFunctionDefinition instance.</returns>
        protected override SFunctionDefinition CreateDefinition() {
            return new SFunctionDefinition(this);
        }

        #endregion
    }
}

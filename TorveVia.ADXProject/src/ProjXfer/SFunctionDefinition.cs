using System;
using System.Text;

namespace TorveVia.ADXProject.ProjXfer {
    internal class SFunctionDefinition : Definition {
        #region Definition constraint

        /// <summary>
        /// sfunction name
        /// </summary>
        private const string K_SFUNCTION_NAME = @"StorageSFunction";

        /// <summary>
        /// File ID of Model block.
        /// </summary>
        private const string K_FILEID_SFUNCTIONINFO = "SFunctionInfo";

        #endregion Definition constraint

        #region Member Variables

        /// <summary>
        /// true iff object is already disposed.
        /// </summary>
        private bool disposedValue = false;

        private SFunctionDefManager _SFunctionDefManager;
        private int _BufferID = 1;
        private string _Label = string.Empty;
        /// <summary>
        /// These defaults match what Load uses for older files that lack these fields.
        /// </summary>
        private int _BufferSize = 10000;
        private bool _MonitorUse = false;
        private int _ADXBufferSize = 1000;

        #endregion Member Variables

        #region Constructor/Destructor

        private SFunctionDefinition() {
        }

        public SFunctionDefinition(SFunctionDefManager owner) {
            _SFunctionDefManager = owner;
            // The manager's namer is shared so names stay unique across all its definitions.
            this.Namer = _SFunctionDefManager.Namer;
        }

        /// <summary>
        /// Release all resources used by this object.
        /// </summary>
        /// <param name="disposing">true iff this was called by Dispose()</param>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (!this.disposedValue) {
                if (disposing) {
                    _SFunctionDefManager = null;
                }
                this.disposedValue = true;
            }
        }

        #endregion Constructor/Destructor

        #region Properties

        /// <summary>
        /// Gets owner object.
        /// </summary>
        public SFunctionDefManager Owner => _SFunctionDefManager;

        /// <summary>
        /// Gets a unique key (Name)
        /// </summary>
        public override string Key => this.Name;

        /// <summary>
        /// Gets/Sets the block name, isn't empty, unique and valid with C variable.
        /// </summary>
        /// <exception cref="ArgumentException">Another definition is already exist with the same name.</exception>
        /// <exception cref="ArgumentException">The value is not unique.</exception>
        public new string Name {
            get { return base.Name; }
            set {
                // Renaming re-keys the definition in its manager and in the namer; a name already
                // used elsewhere throws ArgumentException and leaves the name unchanged.
                if (this.Name != value) {
                    if (this.Namer != null) {
                        if (this.Namer.ValidateUniqueName(value) != UniqueType.Unique) {
                            throw new ArgumentException();
                        }

                        if (_SFunctionDefManager.ContainsKey(this.Name)) {
                            // Remove old-key element until new-name is reflected.
                            _SFunctionDefManager.Remove(this, false);
                            base.Name = value;
                            _SFunctionDefManager.Add(this);
                        }
                        else {
                            // In case of BlockDefinition instance is temp in BlockDefManager.blockDefByType.
                            // Adding is not necessary.
                            this.Namer.Remove(this);
                            base.Name = value;
                        }
                        this.Namer.Add(this);
                    }
                    else {
                        base.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets the buffer ID.
        /// </summary>
        public int BufferID {
            get { return _BufferID; }
            set {
                if (_BufferID != value) {
                    _BufferID = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the label string.
        /// </summary>
        public string Label {
            get { return _Label; }
            set {
                if (_Label != value) {
                    _Label = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the monitor use flag.
        /// </summary>
        public bool MonitorUse {
            get { return _MonitorUse; }
            set {
                if (_MonitorUse != value) {
                    _MonitorUse = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the buffer size.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">value is out of range.</exception>
        public int BufferSize {
            get { return _BufferSize; }
            set {
                // Allowed range is 100..100000; other values throw without changing the current
                // size.
                if (value < 100 || value > 100000) {
                    throw new ArgumentOutOfRangeException("BufferSize");
                }
                if (_BufferSize != value) {
                    _BufferSize = value;
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the ADX Buffer size(100 ~ 20000).
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">value is out of range.</exception>
        public int ADXBufferSize {
            get { return _ADXBufferSize; }
            set {
                // Allowed range is 100..20000, enforced the same way as BufferSize.
                if (value < 100 || value > 20000) {
                    throw new ArgumentOutOfRangeException("ADXBufferSize");
                }

                if (_ADXBufferSize != value) {
                    _ADXBufferSize = value;
                    this.IsDirty = true;
                }
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes a unique name
        /// </summary>
        public void InitName() {
            // An empty name falls back to the fixed default name before it is made unique.
            string standardName = string.IsNullOrEmpty(this.Name) ? K_SFUNCTION_NAME : this.Name;
            if (this.Namer != null) {
                this.Name = this.Namer.GetUniqueName(standardName);
            }
            else {
                this.Name = standardName;
            }

            // Add to namer
            this.Namer.Add(this);
        }

        /// <summary>
        /// Loads sfunction information
        /// </summary>
        /// <param name="file">ADXFile</param>
        /// <returns>Result</returns>
        public override bool Load(BEBFile file) {
            // Fields are name, buffer ID, model index and label; later fields are optional and
            // added in newer files.
            string[] strings = ReadLine(file, K_FILEID_SFUNCTIONINFO, 4, false);
            this.Name = strings[1];
            this.BufferID = Convert.ToInt32(strings[2]);
            this.ModelIndex = Convert.ToInt32(strings[3]);
            this.Label = strings[4];

            // Buffer size and monitor flag are read only when both fields are present; otherwise
            // defaults are used.
            if (strings.Length > 6) {
                this.BufferSize = Convert.ToInt32(strings[5]);
                this.MonitorUse = Convert.ToInt32(strings[6]) == 1;
            }
            else {
                // Assigning through the properties marks the definition dirty if a value differs
                // from the current one.
                this.BufferSize = 10000;
                this.MonitorUse = false;
            }

            if (strings.Length > 7) {
                this.ADXBufferSize = Convert.ToInt32(strings[7]);
            }
            else {
                this.ADXBufferSize = 1000;
            }

            ReadEndLine(file);
            return true;
        }

        /// <summary>
        /// Writes to a stream
        /// </summary>
        /// <param name="file">file instance</param>
        public override void Save(BEBFile file) {
            if (file == null) {
                return;
            }

            try {
                // Fields are written in the order Load reads them: name, buffer ID, model index,
                // label, buffer size, monitor flag (1 or 0), ADX buffer size.
                StringBuilder strb = new StringBuilder(K_FILEID_SFUNCTIONINFO);
                AppendValue(strb, this.Name);
                AppendValue(strb, _BufferID);
                AppendValue(strb, this.ModelIndex);
                AppendValue(strb, _Label);
                AppendValue(strb, _BufferSize);
                AppendValue(strb, (_MonitorUse ? 1 : 0));
                AppendValue(strb, _ADXBufferSize);

                file.WriteLine(strb.ToString());
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Copies the specified instance to itself.
        /// </summary>
        /// <param name="definition">definition instance</param>
        public override void CopyFrom(Definition definition) {
            if (definition == null) {
                return;
            }

            SFunctionDefinition from = definition as SFunctionDefinition;
            if (from == null || from == this) {
                return;
            }

            base.CopyFrom(definition);

            // A definition of another type made 'from' null and returned above, before the base copy.
            this.BufferID = from.BufferID;
            this.Label = from.Label;
            this.BufferSize = from.BufferSize;
            this.MonitorUse = from.MonitorUse;
            this.ADXBufferSize = from.ADXBufferSize;
        }

        #endregion
    }
}

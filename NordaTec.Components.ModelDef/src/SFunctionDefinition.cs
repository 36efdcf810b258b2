/*
 * Holds the settings of one storage S-function entry: name, buffer ID, label, monitor flag and two
 * buffer sizes, whose setters mark the definition dirty only on a real change. Names stay unique
 * through the namer shared with the owning SFunctionDefManager, and because Key is the name, a
 * rename re-files the definition in that manager. Load and Save read and write one SFunctionInfo
 * line in the same field order, and CopyFrom copies settings through the same setters.
 */
using NordaTec.TcNgi.Components.InfoListAccessor;
using System;
using System.Text;

namespace NordaTec.Components.ModelDef
{
    internal class SFunctionDefinition : Definition, IDisposable
    {
        #region Constants
        private const string K_SFUNCTION_NAME = "StorageSFunction";
        private const string K_FILEID_SFUNCTIONINFO = "SFunctionInfo";

        #endregion

        #region Member Field

        // メソッドやプロパティの内部で Dispose が失敗しても、
        // Dispose が重複して呼ばれても大丈夫なように真偽値を持たせる
        private bool disposedValue = false;

        private SFunctionDefManager _SFunctionDefManager = null;
        private int _BufferID = 1;
        private bool _MonitorUse = false;
        private string _Label = string.Empty;
        /// <summary>
        /// These defaults match the values Load uses when a line lacks these fields.
        /// </summary>
        private int _BufferSize = 10000;
        private int _ADXBufferSize = 1000;

        #endregion

        #region Constructor

        private SFunctionDefinition()
        {
        }

        public SFunctionDefinition(SFunctionDefManager owner)
        {
            _SFunctionDefManager = owner;
            Namer = _SFunctionDefManager.Namer;
        }

        #endregion

        #region Destructor

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    _SFunctionDefManager = null;
                }

                disposedValue = true;
            }
        }

        #endregion

        #region Public Property

        public SFunctionDefManager Owner
        {
            get
            {
                return _SFunctionDefManager;
            }
        }

        public override string Key
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// An unchanged value does nothing. With a namer, a name that is not unique throws
        /// ArgumentException. If the manager holds an entry under the current name, the definition
        /// is removed, renamed and added back so its key follows the name; otherwise only the namer
        /// entry is replaced.
        /// </summary>
        public new string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                if (Name != value)
                {
                    if (Namer != null)
                    {
                        if (Namer.ValidateUniqueName(value) == UniqueType.Unique)
                        {
                            if (_SFunctionDefManager.ContainsKey(Name))
                            {
                                _SFunctionDefManager.Remove(this, false);
                                base.Name = value;
                                _SFunctionDefManager.Add(this);
                                Namer.Add(this);
                            }
                            else
                            {
                                Namer.Remove(this);
                                base.Name = value;
                                Namer.Add(this);
                            }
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

        public int BufferID
        {
            get
            {
                return _BufferID;
            }
            set
            {
                if (_BufferID != value)
                {
                    this._BufferID = value;
                    IsDirty = true;
                }
            }
        }

        public string Label
        {
            get
            {
                return _Label;
            }
            set
            {
                if (_Label != value)
                {
                    this._Label = value;
                    IsDirty = true;
                }
            }
        }

        public bool MonitorUse
        {
            get
            {
                return _MonitorUse;
            }
            set
            {
                if (_MonitorUse != value)
                {
                    this._MonitorUse = value;
                    IsDirty = true;
                }
            }
        }

        public int BufferSize
        {
            get
            {
                return _BufferSize;
            }
            set
            {
                // Accepts 100 to 100000 inclusive; values outside that range throw before anything
                // changes.
                if (value < 100 || value > 100000)
                {
                    throw new ArgumentOutOfRangeException("BufferSize");
                }

                if (_BufferSize != value)
                {
                    this._BufferSize = value;
                    IsDirty = true;
                }
            }
        }

        public int ADXBufferSize
        {
            get
            {
                return _ADXBufferSize;
            }
            set
            {
                // Accepts 100 to 20000 inclusive; values outside that range throw before anything
                // changes.
                if (value < 100 || value > 20000)
                {
                    throw new ArgumentOutOfRangeException("ADXBufferSize");
                }

                if (_ADXBufferSize != value)
                {
                    this._ADXBufferSize = value;
                    IsDirty = true;
                }
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// An empty name becomes StorageSFunction, which the namer, when present, makes unique
        /// before the definition is registered with it.
        /// </summary>
        public void InitName()
        {
            string name = (String.IsNullOrEmpty(Name) ? K_SFUNCTION_NAME : Name);
            if (Namer != null)
            {
                Name = Namer.GetUniqueName(name);
            }
            else
            {
                Name = name;
            }
            Namer.Add(this);
        }

        /// <summary>
        /// Fields after the ID: name, buffer ID, model index, label, then optionally buffer size
        /// with monitor flag (1 means true) and ADX buffer size. Shorter lines get 10000, false and
        /// 1000. Values go through the setters, so a duplicate name or out-of-range size throws.
        /// </summary>
        public override bool Load(BEBFile file)
        {
            string[] items = ReadLine(file, K_FILEID_SFUNCTIONINFO, 4, false);
            Name = items[1];
            BufferID = Convert.ToInt32(items[2]);
            ModelIndex = Convert.ToInt32(items[3]);

            Label = items[4];
            if (items.Length > 6)
            {
                BufferSize = Convert.ToInt32(items[5]);
                MonitorUse = Convert.ToInt32(items[6]) == 1;
            }
            else
            {
                BufferSize = 10000;
                MonitorUse = false;
            }

            if (items.Length > 7)
            {
                ADXBufferSize = Convert.ToInt32(items[7]);
            }
            else
            {
                ADXBufferSize = 1000;
            }

            ReadEndLine(file);
            return true;
        }

        /// <summary>
        /// Writes the fields in the order Load reads them, always including the optional ones, with
        /// the monitor flag as 1 or 0.
        /// </summary>
        public override void Save(BEBFile file)
        {
            if (file == null)
            {
                return;
            }

            try
            {
                StringBuilder stringBuilder = new StringBuilder(K_FILEID_SFUNCTIONINFO);
                AppendValue(stringBuilder, Name);
                AppendValue(stringBuilder, _BufferID);
                AppendValue(stringBuilder, ModelIndex);
                AppendValue(stringBuilder, _Label);
                AppendValue(stringBuilder, _BufferSize);

                if (_MonitorUse)
                {
                    AppendValue(stringBuilder, 1);
                }
                else
                {
                    AppendValue(stringBuilder, 0);
                }

                AppendValue(stringBuilder, _ADXBufferSize);

                file.WriteLine(stringBuilder.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override void CopyFrom(Definition definition)
        {
            if (definition == null) return;

            // A definition of another type makes rhs null, and nothing is copied.
            SFunctionDefinition rhs = definition as SFunctionDefinition;
            if (rhs == null || rhs == this) return;

            // Settings go through the setters, so sizes are range-checked and IsDirty is set only
            // where values differ.
            base.CopyFrom(definition);
            BufferID = rhs.BufferID;
            Label = rhs.Label;
            BufferSize = rhs.BufferSize;
            MonitorUse = rhs.MonitorUse;
            ADXBufferSize = rhs.ADXBufferSize;
        }

        #endregion
    }
}

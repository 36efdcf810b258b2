/*
 * Keeps the SFunctionDefinition entries of a model, relying on the base DefinitionManager under
 * the SFunction file ID and creating each new entry bound to this manager. The owner constructor
 * gives it a UniqueNamer that its definitions share to keep names unique.
 */
using NordaTec.TcNgi.Components.InfoListAccessor;
using System;

namespace NordaTec.Components.ModelDef
{
    internal class SFunctionDefManager : DefinitionManager<SFunctionDefinition>, IDisposable
    {
        #region Constants

        private const string K_FILEID_SFUNCTION = "SFunction";

        #endregion

        #region Member Field

        // メソッドやプロパティの内部で Dispose が失敗しても、
        // Dispose が重複して呼ばれても大丈夫なように真偽値を持たせる
        bool disposedValue = false;

        private SFunctionDefManager() : base(null)
        {
        }

        public SFunctionDefManager(ModelDefinition owner) : base(owner)
        {
            Namer = new UniqueNamer();
        }

        #endregion

        #region Destructor
        /// <summary>
        /// Only the base class releases anything; the flag just records that disposal ran.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion

        #region Protected Property

        protected override string FileID
        {
            get
            {
                return K_FILEID_SFUNCTION;
            }
        }

        #endregion

        #region Protected Method

        protected override SFunctionDefinition CreateDefinition()
        {
            return new SFunctionDefinition(this);
        }

        #endregion
    }
}

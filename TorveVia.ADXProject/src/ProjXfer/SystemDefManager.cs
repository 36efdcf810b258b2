/*
 * Keeps the collection of system definitions, one per model, keyed by the "Model_" key that
 * SystemDefinition.GetKey builds from a model index. The public constructor gives the manager a
 * UniqueNamer. Each SystemDefinition made through CreateDefinition takes that namer as its own, so
 * names are checked for uniqueness across the whole collection. Removing a definition also
 * renumbers the synchronization order of the remaining definitions so the sequence has no gaps.
 */
using System;
using System.Linq;
using TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.ProjXfer
{
    internal class SystemDefManager : DefinitionManager<SystemDefinition>, IDisposable
    {
        #region constants
        private const string K_FILEID_SYSTEM = "System";
        #endregion

        #region fields
        private bool disposedValue;
        #endregion

        #region constructors
        /// <summary>
        /// Leaves Namer unset, unlike the public constructor.
        /// </summary>
        private SystemDefManager()
            : base(null)
        {
        }

        public SystemDefManager(ModelDefinition owner)
            : base(owner)
        {
            Namer = new UniqueNamer();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        #region properties and fields for DefMan
        protected override string FileID
        {
            get { return K_FILEID_SYSTEM; }
        }
        #endregion

        #region DefinitionManeger members

        /// <see cref="DefinitionManager.Remove" />
        public override void Remove(int modelIndex)
        {
            // Unknown model indexes are ignored. Example: definitions with orders 0, 1 and 2;
            // removing the one at 1 moves the order-2 definition to 1. Definitions at -1 or below
            // the removed order are untouched.
            var systemDefinition = GetSystemDefinition(modelIndex);
            if (systemDefinition == null)
            {
                return;
            }
            // The order is captured before Remove because the definition then leaves Values. -1
            // marks a definition outside the synchronization sequence, so no renumbering follows.
            var synchronizationOrder = (systemDefinition.ModelSynchronization) ? systemDefinition.SynchronizationOrder : -1;
            Remove(systemDefinition);
            if (synchronizationOrder > -1)
            {
                foreach (var value in Values)
                {
                    if(value.SynchronizationOrder > synchronizationOrder)
                    {
                        value.SynchronizationOrder -= 1;
                    }
                }
            }
        }

        public SystemDefinition GetSystemDefinition(int modelIndex)
        {
            return ItemOf(SystemDefinition.GetKey(modelIndex));
        }

        #endregion

        #region abstract members from the container
        /// <see cref="DefinitionManager.CreateDefinition()" />
        protected override SystemDefinition CreateDefinition()
        {
            return new SystemDefinition(this);
        }
        #endregion

        #region method members from the container
        /// <see cref="DefinitionManager.CopyFrom(DefinitionManager{SystemDefinition}, bool)" />
        protected override void CopyFrom(DefinitionManager<SystemDefinition> manager, bool preprocess)
        {
            // Only the dirty flag is taken from the other manager, and only in the preprocess
            // pass; otherwise nothing is copied here.
            if (preprocess)
            {
                IsDirty = manager.IsDirty;
            }
        }
        #endregion
    }
}

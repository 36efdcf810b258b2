/*
 * Keeps the block definitions of a model, one for each row of the model data set's Block table.
 * Update removes what is held for one model index, then builds a BlockDefinition per block row
 * through CreateDefinition. It adds only the definitions whose Load returns true and disposes the
 * others. FileID gives "Block" as the tag for this manager's file data.
 */
using System;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// ブロック定義管理クラス
    /// </summary>
    internal class BlockDefManager : DefinitionManager<BlockDefinition>, IDisposable
    {
        #region constants
        /// <summary>
        /// Returned by FileID.
        /// </summary>
        private const string K_FILEID_BLOCK = "Block";
        #endregion constants

        #region fields
        /// <summary>
        /// A flag to detect redundant calls
        /// </summary>
        private bool disposedValue;
        #endregion fields

        /// <summary>
        /// Passes a null owner to the base; the public constructor below is the one that binds the
        /// manager to a model.
        /// </summary>
        private BlockDefManager() : base(null)
        {
        }

        public BlockDefManager(ModelDefinition owner) : base(owner)
        {
        }
        #region destructors
        /// <summary>
        /// 破棄を行います。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base disposal runs first; this override only records that disposal has happened.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion destructors

        protected override string FileID
        {
            get
            {
                return K_FILEID_BLOCK;
            }
        }

        /// <summary>
        /// 定義の更新を行う。コンバートによる読み込み時に使用。
        /// </summary>
        /// <param name="systemDefinition"></param>
        /// <param name="modelDataSet"></param>
        public void Update(SystemDefinition systemDefinition, ModelDataSet modelDataSet)
        {
            int modelIndex = systemDefinition.ModelIndex;
            // Remove is given the model index before any row is read, so the loop below rebuilds
            // that model's blocks from the data set.
            Remove(modelIndex);
            // The subsystem table is handed to every Load so each block can look up the subsystem
            // ID from its SubSysIdx.
            ModelDataSet.SubSystemDataTable subsystemTable = modelDataSet.SubSystem;
            foreach (ModelDataSet.BlockRow blockRow in modelDataSet.Block.Rows)
            {
                BlockDefinition blkDef = CreateDefinition();
                // Load returns false only for a null row, and such a definition is disposed at
                // once instead of being left without an owner.
                if (blkDef.Load(blockRow, subsystemTable, modelIndex))
                {
                    Add(blkDef);
                }
                else
                {
                    blkDef.Dispose();
                }
            }
        }

        protected override BlockDefinition CreateDefinition()
        {
            // Passes this manager as owner, so BlockDefinition.Owner leads back here.
            return new BlockDefinition(this);
        }
    }
}

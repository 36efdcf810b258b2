/*
 * Specializes DefinitionManager for block entries by supplying the two things the base class asks
 * of it: the identifier string for the block file and a factory for empty BlockDefinition objects
 * that hold a back reference to this manager. Each BlockDefinition created this way can then parse
 * and write its own BlockInfo line, so this class only decides which definition type is produced.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// ブロック定義情報の管理情報です。
    /// </summary>
    /// <remarks>
    /// プロジェクト中で定義される各ブロックとIDのリストです。
    /// </remarks>
    internal class BlockDefManager : DefinitionManager<BlockDefinition>, IDisposable
    {
        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private BlockDefManager()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BlockDefManager(ModelDefinition owner) : base(owner) {
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Disposeメソッドの実装です。
        /// </summary>
        /// <param name="disposing">
        /// trueなら、明示的なDisposeメソッドの呼び出し、
        /// falseなら、GC.Finalizerからの呼び出し
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The base class is released first; the local flag only records that this level has
            // run, since no block-specific resources are held here.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion

        #region protected property

        /// <summary>
        /// Fileに対応する文字列を返す
        /// </summary>
        protected override string FileID
        {
            // Returned to the base class as the identifier of block data; the value is fixed for
            // this manager type.
            get { return K_FILEID_BLOCK; }
        }

        #endregion

        #region public funcion

        /// <summary>
        /// 空の定義情報を作成する
        /// </summary>
        protected override BlockDefinition CreateDefinition()
        {
            // Passing this manager as owner is what makes BlockDefinition.Owner non-null until
            // that definition is disposed.
            return new BlockDefinition(this);
        }

        #endregion

        #region private property

        private const string K_FILEID_BLOCK = "Block";

        // IDisposable
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        #endregion
    }
}

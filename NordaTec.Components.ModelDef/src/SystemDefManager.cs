/*
 * Manages the system definitions of a model on top of the generic definition manager, looked up by
 * a key derived from the model index. Removing a definition also closes the gap it leaves in the
 * synchronization order of the remaining ones. Update fills a definition from the first model row
 * of a data set. Copying from another manager takes only its dirty flag, and only during
 * preprocessing.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// システム定義記憶管理クラスを表します。
    /// </summary>
    class SystemDefManager : DefinitionManager<SystemDefinition>, IDisposable
    {
        /// <summary>
        /// システムファイル読み込み時の識別子
        /// </summary>
        private const string K_FILEID_SYSTEM = "System";

        /// <summary>
        /// 破棄済みである場合にはtrueを、それ以外の場合はfalseを表します。
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        private SystemDefManager() : base(null)
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="owner">親コンテナを表すModelDefinition</param>
        public SystemDefManager(ModelDefinition owner) : base(owner)
        {
            // Each manager gets its own UniqueNamer instance.
            this.Namer = new UniqueNamer();
        }

        protected override void Dispose(bool disposing)
        {
            // The base disposal runs first; this class only records that disposal has happened.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// ファイル読み込み時の識別子を表す文字列を取得します。
        /// </summary>
        protected override string FileID
        {
            get
            {
                return K_FILEID_SYSTEM;
            }
        }

        /// <summary>
        /// コレクションから、指定したインデックスの要素を削除します。
        /// </summary>
        /// <param name="modelIndex">モデルインデックス</param>
        public override void Remove(int modelIndex)
        {
            SystemDefinition systemDefinition = GetSystemDefinition(modelIndex);
            if (systemDefinition == null)
            {
                return;
            }

            // Only a synchronized definition has an order to close. Others are marked -1, so the
            // renumbering below is skipped.
            int order = (systemDefinition.ModelSynchronization) ? systemDefinition.SynchronizationOrder : -1;

            base.Remove(systemDefinition);

            if (order <= -1)
            {
                return;
            }

            // Orders above the removed one move down by one so they stay contiguous. Removing
            // order 1 from 0, 1, 2 leaves 0, 1.
            foreach (SystemDefinition item in Values)
            {
                if (item.SynchronizationOrder > order)
                {
                    item.SynchronizationOrder--;
                }
            }
        }

        /// <summary>
        /// システム定義を更新します。
        /// </summary>
        /// <param name="systemDefinition">システム定義</param>
        /// <param name="modelDataSet">モデルデータセット</param>
        /// <param name="supportAllModelDataType">SupportAllModelDataType</param>
        public void Update(
            SystemDefinition systemDefinition,
            ModelDataSet modelDataSet,
            bool supportAllModelDataType)
        {
            // The data set must hold at least one model row, since Rows[0] throws on an empty
            // table. A row of another type returns without changing the definition.
            ModelDataSet.ModelRow row = modelDataSet.Model.Rows[0] as ModelDataSet.ModelRow;
            if (row == null)
            {
                return;
            }

            systemDefinition.RTWFileVersion = ModelDataSetUtil.GetRTWFileVersion(row);
            systemDefinition.UpperLimitMonitorDataCount = ModelDataSetUtil.GetUpperLimitMonitorDataCount(row);
            systemDefinition.UpperLimit2DMonitorDataCount = ModelDataSetUtil.GetUpperLimit2DMonitorDataCount(row);
            systemDefinition.UpperLimitModelParameterCount = ModelDataSetUtil.GetUpperLimitModelParameterCount(row);

            // This flag comes from the caller, not from the data set, and is set together with the
            // values read from the row.
            systemDefinition.SupportAllModelDataType = supportAllModelDataType;
        }

        /// <summary>
        /// モデルインデックスから、システム定義を取得します。
        /// </summary>
        /// <param name="modelIndex">モデルインデックス</param>
        /// <returns>SystemDefinition定義クラス</returns>
        public SystemDefinition GetSystemDefinition(int modelIndex)
        {
            return ItemOf(SystemDefinition.GetKey(modelIndex));
        }

        /// <summary>
        /// システム定義を生成します。
        /// </summary>
        /// <returns>SystemDefinitionクラスのインスタンス</returns>
        protected override SystemDefinition CreateDefinition()
        {
            return new SystemDefinition(this);
        }

        /// <summary>
        /// 自身のインスタンスへ、指定されたDefinitionManagerの内容をコピーします。
        /// </summary>
        /// <param name="manager">コピー元のDefinitionManager</param>
        /// <param name="preprocess">前処理かどうか</param>
        protected override void CopyFrom(DefinitionManager<SystemDefinition> manager, bool preprocess)
        {
            // Outside preprocessing nothing is copied, and during it only the dirty flag is taken
            // over.
            if (preprocess)
            {
                IsDirty = manager.IsDirty;
            }
        }
    }
}

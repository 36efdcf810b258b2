/*
 * Adds array handling to the definition manager for variable-style definitions whose array
 * elements are stored as separate entries named title[i]. GetArrayElements collects the existing
 * element entries of one definition into a map ordered by ArrayIndex. AdjustIsArrayPropertyChanged
 * keeps those entries in step when a definition's IsArray flag is toggled: switching to array
 * removes elements 1 and up, while switching back calls the AddArrayElement hook, which is empty
 * here and left to subclasses, and then calls InitName with the model index. Both methods swallow
 * exceptions.
 */
using System;
using System.Collections.Generic;


namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// ブロック毎のインデックスリスト情報を提供する計測変数/調整用パラメータ共通情報の管理情報です。
    /// </summary>
    /// <remarks>
    /// プロジェクト中で定義される各変数に対するIDリストです。
    /// </remarks>
    internal class CommonDefManager<T> : DefinitionManager<T>, IDisposable where T : CommonDefinition
    {
        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CommonDefManager()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommonDefManager(ModelDefinition owner) : base(owner) {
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
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion

        #region public function

        /// <summary>
        /// 配列定義を取得する
        /// </summary>
        /// <returns>配列定義</returns>
        /// <remarks>Key: index</remarks>
        public virtual SortedDictionary<int, T> GetArrayElements(T commonDefinition)
        {
            try
            {
                // Exceptions are swallowed and null is returned, so a null commonDefinition, or
                // two elements with the same ArrayIndex (SortedDictionary.Add throws on a
                // duplicate key), give null rather than a partial map.
                SortedDictionary<int, T> array = new SortedDictionary<int, T>();

                // 配列の置き換え
                string arrayTitle = CommonUtil.GetArrayTitle(commonDefinition.IDInSource);
                // With RowSize 2 and ColumnSize 3, the loop probes title[0] through title[5];
                // names that have no entry are skipped, so the result can hold fewer than
                // ArraySize items.
                for (int i = 0; i < commonDefinition.ArraySize; i++)
                {
                    string id = string.Format( "{0}[{1}]", arrayTitle, i );
                    T def = this[id];
                    if( def != null ) {
                        array.Add(def.ArrayIndex, def);
                    }
                }
                return array;
            }
            catch (Exception)
            {
                // 例外は無視
            }
            return null;
        }

        /// <summary>
        /// IsArrayのonOff切替調整をする
        /// </summary>
        /// <remarks>
        /// 例えば、入力信号配列のとき、arrayIndex[0]のIsArrayを直更したときに、arrayIndex[1]以下の信号の作成・削除が発生している
        /// 
        /// property変更時に呼び出される関数であってデータロードからでは呼び出されていないため、正常に動作させるために1番目の配列の情報を取得している
        /// </remarks>
        public virtual void AdjustIsArrayPropertyChanged(T commonDefinition)
        {
            if (commonDefinition == null) { return; }

            // Definitions with ArrayIndex -1 or 0 return here without touching any entries.
            if (commonDefinition.ArrayIndex < 1) { return; }

            try
            {
                T d = default(T);
                // The change can arrive on any element. The element at ArrayIndex 1 is used
                // directly as the reference; otherwise the entry named title[0] is looked up and
                // given the new IsArray value first.
                if (commonDefinition.ArrayIndex == 1)
                {
                    d = commonDefinition;
                }
                else
                {
                    string id = CommonUtil.GetArrayTitle(commonDefinition.IDInSource) + "[0]";
                    d = this[id];
                    if (d == null) { return; }
                    d.IsArray = commonDefinition.IsArray;
                }

                if (commonDefinition.IsArray)
                {
                    string arrayTitle = CommonUtil.GetArrayTitle(d.IDInSource);
                    // The loop starts at 1, so the title[0] entry is kept while the later element
                    // entries are removed.
                    for (int i = 1; i < d.ArraySize; i++)
                    {
                        string id = string.Format("{0}[{1}]", arrayTitle, i);
                        T cd = this[id];
                        if (cd != null)
                        {
                            Remove(cd);
                        }
                    }
                }
                else
                {
                    // AddArrayElement does nothing in this class, so elements are recreated only
                    // by subclasses that override it, and that happens before InitName runs for
                    // d's model.
                    AddArrayElement(d);
                    InitName(d.ModelIndex);
                }
            }
            catch (Exception)
            {
                // 例外は無視
            }
        }

        #endregion

        #region protected function

        protected virtual void AddArrayElement(T commonDefinition)
        {
        }

        #endregion

        #region private property

        // IDisposable
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        #endregion
    }
}

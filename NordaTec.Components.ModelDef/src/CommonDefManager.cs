/*
 * Generic manager for CommonDefinition items that adds handling of arrays, whose members share one
 * title and are looked up by the source ID title + "[i]". GetArrayElements collects the members
 * present, sorted by ArrayIndex. AdjustIsArrayPropertyChanged runs after a member's IsArray
 * changes. It syncs the flag onto the master element stored as "[0]", then either removes the
 * other members or asks AddArrayElement to add them and re-initializes names. Both methods swallow
 * exceptions.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 共通定義管理クラス
    /// </summary>
    internal class CommonDefManager<T> : DefinitionManager<T>, IDisposable where T : CommonDefinition
    {
        /// <summary>
        /// A flag to detect redundant calls
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Passes a null owner; the public constructor binds the manager to a model.
        /// </summary>
        private CommonDefManager() : base(null)
        {
        }

        public CommonDefManager(ModelDefinition owner) : base(owner)
        {
        }

        /// <summary>
        /// 破棄を行います。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// 渡された定義が属する配列のメンバー（自身を含む）を、ArrayIndex順に返します。
        /// </summary>
        /// <returns></returns>
        public virtual SortedDictionary<int, T> GetArrayElements(T commonDefinition)
        {
            try
            {
                // Keyed by ArrayIndex, so enumeration returns the members in index order.
                SortedDictionary<int, T> elements = new SortedDictionary<int, T>();
                string IDInSourceTitle = CommonUtil.GetArrayTitle(commonDefinition.IDInSource);
                // Probes every index from 0 to ArraySize - 1; for 2 rows and 3 columns that is
                // title[0] to title[5]. Missing members are skipped.
                for (int i = 0; i < commonDefinition.ArraySize; i++)
                {
                    string IDInSource = string.Format("{0}[{1}]", IDInSourceTitle, i);
                    T element = this[IDInSource];
                    if (element != null)
                    {
                        // Two members sharing an ArrayIndex make Add throw; the catch below then
                        // turns the whole result into null.
                        elements.Add(element.ArrayIndex, element);
                    }
                }
                return elements;
            }
            catch (Exception)
            {
            }
            // Reached only through the catch, for example when commonDefinition is null.
            return null;
        }

        /// <summary>
        /// 配列メンバーに対するIsArrayプロパティ変更処理を行う
        /// </summary>
        /// <param name="commonDefinition"></param>
        public virtual void AdjustIsArrayPropertyChanged(T commonDefinition)
        {
            if (commonDefinition == null)
            {
                return;
            }
            // Non-array definitions hold -1, so they and index 0 leave everything unchanged.
            if (commonDefinition.ArrayIndex < 1)
            {
                // インデックスプロパティを持たない定義については処理をしない
                return;
            }
            try
            {
                // マスタ（Array[0]）となるDefinitionを求める。
                T masterElement = null;
                // ArrayIndex counts from 1 while source IDs count from 0, so the element with
                // ArrayIndex 1 is the master stored as title[0].
                if (commonDefinition.ArrayIndex == 1)
                {   // 渡されたElementがマスタElement
                    masterElement = commonDefinition;
                }
                else
                {   // 渡されたElementがマスタElementではない
                    // For a later member, the master is found by its ID, and a missing master ends
                    // the handling.
                    string IDInSource = CommonUtil.GetArrayTitle(commonDefinition.IDInSource) + "[0]";
                    masterElement = this[IDInSource];
                    if (masterElement == null)
                    {
                        return;
                    }
                    // Copies the member's new IsArray onto the master so that the branch below
                    // follows the value just set.
                    masterElement.IsArray = commonDefinition.IsArray;
                }

                // When the array becomes one item, only the master is kept: for ArraySize 4,
                // title[1], title[2] and title[3] are removed.
                if (commonDefinition.IsArray)
                {
                    string IDInSourceTitle = CommonUtil.GetArrayTitle(masterElement.IDInSource);
                    for (int i = 1; i < masterElement.ArraySize; i++)
                    {
                        string arrayParameterIDInSource = string.Format("{0}[{1}]", IDInSourceTitle, i);
                        T _arrayElement = this[arrayParameterIDInSource];
                        if (_arrayElement != null)
                        {
                            Remove(_arrayElement);
                        }
                    }
                }
                else
                {
                    // Otherwise AddArrayElement creates the separate members; it does nothing
                    // here, so only derived managers add elements. Names for the master's model
                    // are then initialized.
                    AddArrayElement(masterElement);
                    InitName(masterElement.ModelIndex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 配列メンバーを追加する処理
        /// </summary>
        /// <param name="commonDefinition"></param>
        protected virtual void AddArrayElement(T commonDefinition)
        {
        }
    }
}

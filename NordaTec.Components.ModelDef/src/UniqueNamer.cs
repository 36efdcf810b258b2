/*
 * A dictionary of definitions keyed by Name that ignores case, with helpers to find a name not yet
 * taken and to tell an exact match from one that differs only in case. Its Remove, TryGetValue and
 * Contains members treat a null or empty key as absent instead of passing it to the base
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.Components.ModelDef
{
    internal class UniqueNamer : global::System.Collections.Generic.Dictionary<string, Definition>, global::System.IDisposable
    {
        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposal only empties the dictionary, and a second call does nothing.
                    if (Count > 0)
                    {
                        // Dictionaryをクリア
                        Clear();
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region public constructor
        /// <summary>
        /// With OrdinalIgnoreCase, "Gain" and "GAIN" are the same key.
        /// </summary>
        public UniqueNamer()
            : base(global::System.StringComparer.OrdinalIgnoreCase)
        {
        }
        #endregion

        #region public override method
        public void Add(Definition definition)
        {
            // Throws if a definition with the same name, ignoring case, is already present.
            base.Add(definition.Name, definition);
        }

        public bool Remove(Definition definition)
        {
            return Remove(definition.Name);
        }

        /// <summary>
        /// These members hide the base ones rather than override them, so the null and empty check
        /// applies only when the call is made through a UniqueNamer reference.
        /// </summary>
        public bool Remove(string key)
        {
            // nullや空文字はスルー
            if (string.IsNullOrEmpty(key))
                return false;
            return base.Remove(key);
        }

        public bool TryGetValue(string key, out Definition value)
        {
            // nullや空文字はスルー
            if (string.IsNullOrEmpty(key))
            {
                value = null;
                return false;
            }
            return base.TryGetValue(key, out value);
        }

        public bool Contains(Definition definition)
        {
            return Contains(definition.Name);
        }

        public bool Contains(string key)
        {
            // nullや空文字はスルー
            if (string.IsNullOrEmpty(key))
                return false;
            return ContainsKey(key);
        }
        #endregion

        /// <summary>
        /// namesに登録されているkeyと重複しない名前を返します
        /// Definitionに併せて利用できるようにオーバーロード
        /// </summary>
        public string GetUniqueName(string name)
        {
            return GetUniqueName<Definition>(this,name);
        }

        /// <summary>
        /// namesに登録されているkeyと重複しない名前を返します
        /// </summary>
        public static string GetUniqueName<T>(Dictionary<string,T> dictionary, string name)
        {
            // The name itself is tried first, then name_2, name_3 and so on; because the suffix is
            // incremented before first use, "_1" never appears. For example, with "Gain" and
            // "Gain_2" taken the result is "Gain_3". Under this class's comparer, a stored "gain"
            // also makes "Gain" taken.
            string uniqueName = name;
            int nameSuffix = 1;
            while (true)
            {
                // DictionaryのKeyに存在しているか確認
                if (!dictionary.ContainsKey(uniqueName)) break;

                // 存在していたらサフィックスをカウントアップしていく
                nameSuffix += 1;
                uniqueName = name + "_" + nameSuffix.ToString();
            }

            return uniqueName;
        }

        /// <summary>
        /// keyとDictionaryのkeyを設定して、
        /// Dictionary内にkeyが重複しているか、存在しているのかを調べ列挙値返す
        /// </summary>
        public UniqueType ValidateUniqueName(string name)
        {
            Definition tmp = null;
            // The lookup ignores case, so a hit only shows that the name exists in some casing.
            if (TryGetValue(name, out tmp))
            {
                // Example: with a stored definition named "Gain", checking "Gain" gives NotUnique
                // and checking "gain" gives CaseSensitiveUnique. A null or empty name gives
                // Unique, because TryGetValue rejects it.
                if (tmp.Name == name)
                    return UniqueType.NotUnique;
                return UniqueType.CaseSensitiveUnique;
            }
            return UniqueType.Unique; // "名前は未使用です。"
        }

    }
}

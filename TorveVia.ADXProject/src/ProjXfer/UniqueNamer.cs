using System;
using System.Collections.Generic;

namespace TorveVia.ADXProject.ProjXfer
{
	/// <summary>重複しない名前をつける辞書（大文字小文字を区別しません）<br />
	/// Dictionary of names are not duplicated (case-insensitive)</summary>
	internal class UniqueNamer : Dictionary<string, Definition>, IDisposable
	{
		private bool disposedValue = false; // To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (Count > 0)
						this.Clear();
				}
				disposedValue = true;
			}
		}

		/// <summary>コンストラクタ<br />Constructor</summary>
		public UniqueNamer() : base(StringComparer.OrdinalIgnoreCase)
		{
		}

		#region IDisposable Support

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
		}
		#endregion IDisposable Support

		/// <param name="definition">ユニークな名前をつけたいDefinition<br />deffinition of want to give a unique name</param>
		new public void Add(Definition definition)
		{
			// The key is definition.Name; the base Add throws on a duplicate key, ignoring case.
			this.Add(definition.Name, definition);
		}
		/// <param name="definition">Definition to delete</param>
		/// <returns>True if can be deleted</returns>
		public bool Remove(Definition definition)
		{
			return Remove(definition.Name);
		}
		/// <param name="key">definition of key</param>
		/// <returns>True if can be deleted</returns>
		new public bool Remove(string key)
		{
			// Null and empty keys are reported as absent instead of reaching the base dictionary,
			// which throws on a null key.
			if (string.IsNullOrEmpty(key))
				return false;
			string keyPos = key;
			return base.Remove(keyPos);
		}
		/// <param name="key">keyを指定します</param>
		/// <param name="value">The value if the key exists, otherwise null</param>
		/// <returns>True if the key exists and the value was found</returns>
		new public bool TryGetValue(string key, out Definition value)
		{
			if (string.IsNullOrEmpty(key))
			{
				value = null;
				return false;
			}
			return base.TryGetValue(key, out value);
		}
		/// <summary>この辞書に引数のキーが存在するか調べます。 <br />
		/// I'm checking to exist key of argument for this dictionary.</summary>
		/// <param name="definition">you want definition</param>
		public bool Contains(Definition definition)
		{
			return Contains(definition.Name);
		}
		/// <summary>この辞書にキーが存在するか調べます。 <br />
		/// I am checking to exist in the dictionary keys.</summary>
		/// <param name="key">you want Key</param>
		public bool Contains(string key)
		{
			if (string.IsNullOrEmpty(key))
				return false;
			return this.ContainsKey(key);
		}
		/// <summary>この辞書で使われていない名前を返す。 <br />
		/// Returns the name that is not used in this dictionary.</summary>
		public string GetUniqueName(string name)
		{
			return UniqueNamer.GetUniqueName(this, name);
		}
		/// <summary>指定された辞書で使われていない名前を返す。 <br />
		/// Returns the name that is not used in the dictionary specified.</summary>
		/// <typeparam name="T">Dictionary item</typeparam>
		public static string GetUniqueName<T>(Dictionary<string, T> dictionary, string name)
		{
			string uniqueName = name;
			int count = 1;
			while (true)
			{
				if (!dictionary.ContainsKey(uniqueName))
				{
					break;
				}
				count++;
				uniqueName = name + "_" + count;
			}
			return uniqueName;
		}

		/// <summary>
		/// Tells an exact match apart from a match that differs only in case, because the lookup
		/// ignores case.
		/// </summary>
		public UniqueType ValidateUniqueName(string name)
		{
			Definition foundDefinition = null;
			if (this.TryGetValue(name, out foundDefinition))
			{
				if (foundDefinition.Name == name)
				{
					return UniqueType.NotUnique;	// Non-unique names
				}
				else
				{
					return UniqueType.CaseSensitiveUnique;	// Sensitive Unique
				}
			}
			else
			{
				return UniqueType.Unique;
			}
		}
	}
}

/*
 * Keeps removed items for reuse. Pop moves the last list item into a private cache, and Push adds
 * the most recently cached item back, creating a new T only when the cache is empty.
 */
using System;
using System.Collections.Generic;

namespace Console.Shared
{
  public class CachedList<T> : BindingListEx<T>
  {
    private List<T> _Cached;

    public T Pop()
    {
      if (_Cached == null)
        _Cached = new List<T>();

      int nLast = Count - 1;
      _Cached.Add(this[nLast]);
      RemoveAt(nLast);
      return _Cached[_Cached.Count - 1];
    }

    public T Push()
    {
      T item;
      if (_Cached != null && _Cached.Count > 0)
      {
        item = this._Cached[this._Cached.Count - 1];
        this._Cached.RemoveAt(this._Cached.Count - 1);
      }
      else
        item = Activator.CreateInstance<T>();
      Add(item);

      return item;
    }
  }
}

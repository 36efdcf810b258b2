/*
 * Generic helpers that append a clone of each element of a source list or dictionary to a
 * destination collection. The destination is not cleared first.
 */
using System;
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    static class Utility
    {
        internal static void Clone<T>(List<T> srcList, List<T> dstList) where T : ICloneable
        {
            foreach (T obj in srcList)
                dstList.Add((T)obj.Clone());
        }

        internal static void Clone<TKey, TValue>(Dictionary<TKey, TValue> srcList, Dictionary<TKey, TValue> dstList) where TValue : ICloneable
        {
            // Dictionary.Add throws if a key is already in dstList.
            foreach (TKey key in srcList.Keys)
                dstList.Add(key, (TValue)srcList[key].Clone());
        }
    }
}

/*
 * Implements a dictionary of Counting objects keyed by model index by delegating to a
 * SortedDictionary, so enumeration runs in ascending key order. Rebuild repopulates it from a
 * ModelDefinition. It first creates one Counting per distinct system ModelIndex, then adds the
 * costs of signals and of model parameters to matching entries. The GetMax methods then reduce the
 * per-model maxima to a single figure. After Dispose the inner dictionary is null: Rebuild returns
 * silently, the GetMax methods return their fallback values, and the other members throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaTec.Components.ModelDef
{
    internal class CountingDictionary :
       IDictionary<int, Counting>, IDisposable
    {
        /// <summary>
        /// Sorted by key, so Keys, Values and enumeration all come out in ascending model-index
        /// order.
        /// </summary>
        private SortedDictionary<int, Counting> _Dictionary =
            new SortedDictionary<int, Counting>();

        public CountingDictionary() : base()
        {
        }

        public Counting this[int key] 
        { 
            get 
            {
                // Reading a missing key throws KeyNotFoundException; writing adds the entry or
                // replaces an existing one.
                return this._Dictionary[key];
            } 
            set
            {
                this._Dictionary[key] = value;
            } 
        }

        public ICollection<int> Keys
        {
            get
            {
                return this._Dictionary.Keys;
            }
        }

        public ICollection<Counting> Values 
        { 
            get
            {
                return this._Dictionary.Values;
            }
        }

        public int Count 
        { 
            get
            {
                return this._Dictionary.Count;
            }
        }

        public bool IsReadOnly 
        {
            get
            {
                // Reports the inner dictionary's flag, which is false for SortedDictionary.
                return
                    ((IDictionary<int, Counting>)this._Dictionary).IsReadOnly;
            }
        }

        public void Add(int key, Counting value)
        {
            // Throws ArgumentException when the key already exists.
            this._Dictionary.Add(key, value);
        }

        public void Add(KeyValuePair<int, Counting> item)
        {
            ((IDictionary<int, Counting>)this._Dictionary).Add(item);
        }

        public void Clear()
        {
            this._Dictionary.Clear();
        }

        public bool Contains(KeyValuePair<int, Counting> item)
        {
            return this._Dictionary.Contains(item);
        }

        public bool ContainsKey(int key)
        {
            return this._Dictionary.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<int, Counting>[] array, int arrayIndex)
        {
            this._Dictionary.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<int, Counting>> GetEnumerator()
        {
            return ((IDictionary<int, Counting>)this._Dictionary).GetEnumerator();
        }

        public bool Remove(int key)
        {
            return this._Dictionary.Remove(key);
        }

        public bool Remove(KeyValuePair<int, Counting> item)
        {
            return
                ((IDictionary<int, Counting>)this._Dictionary).Remove(item);
        }

        public bool TryGetValue(int key, out Counting value)
        {
            return this._Dictionary.TryGetValue(key, out value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._Dictionary.GetEnumerator();
        }

        #region IDisposable Support
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        /// <summary>
        /// Only managed state is released, and there is no finalizer, so a call with disposing
        /// false just marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this._Dictionary != null)
                    {
                        this._Dictionary.Clear();
                        // Once the dictionary is null, Rebuild takes its early return, while the
                        // indexer, Count and the other delegating members throw
                        // NullReferenceException.
                        this._Dictionary = null;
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

        /// <summary>
        /// Rebuilding makes no change when the argument is null or the object has been disposed.
        /// Otherwise it clears the old entries first, because the counts are accumulated with +=
        /// and would double up.
        /// </summary>
        public void Rebuild(ModelDefinition modelDefinition)
        {
            // Validate Parameter
            if (modelDefinition == null)
            {
                return;
            }
            // Validate State
            if (this._Dictionary == null)
            {
                return;
            }

            this._Dictionary.Clear();

            foreach (SystemDefinition systemDefinition in modelDefinition.SysDM.Values)
            {
                Counting count = null;
                // Several system definitions may share a ModelIndex. The first one fixes Name and
                // HasModel, and each later one overwrites the limits. With limits 100 and then 50
                // for index 3, UpperLimitMonitorDataCount ends at 50 while MaxUpperLimitCount
                // keeps 100.
                if (this._Dictionary.ContainsKey(systemDefinition.ModelIndex) == false)
                {
                    count = new Counting(
                        systemDefinition.ModelIndex, 
                        systemDefinition.Name, 
                        string.IsNullOrEmpty(systemDefinition.ModelExecutableFile) == false);
                    this._Dictionary.Add(count.ModelIndex, count);
                }
                else
                {
                    count = this._Dictionary[systemDefinition.ModelIndex];
                }

                count.UpperLimitMonitorDataCount =
                    systemDefinition.UpperLimitMonitorDataCount;
                count.UpperLimit2DMonitorDataCount =
                    systemDefinition.UpperLimit2DMonitorDataCount;
            }

            // Signals whose ModelIndex has no system definition are skipped without any error.
            foreach (SignalDefinition signalDefinition in modelDefinition.SigDM.Values)
            {
                if (this._Dictionary.ContainsKey(signalDefinition.ModelIndex))
                {
                    Counting count = this._Dictionary[signalDefinition.ModelIndex];
                    int cost = CountingDictionary.GetUsedMonitorDataCost(signalDefinition);
                    // Each += passes through the Counting setter, so the running sum updates
                    // MaxTotalCount. Signal costs of 1 and then 4 give totals of 1 and then 5,
                    // leaving MaxTotalCount at 5.
                    count.TotalMonitorDataCount += cost;
                    // The total counts every signal of the model; the used count only counts
                    // signals whose Enabled flag is set.
                    if (CountingDictionary.IsUsedAsMonitorData(signalDefinition))
                    {
                        count.UsedMonitorDataCount += cost;
                    }

                    int cost2D = CountingDictionary.GetUsed2DMonitorDataCost(signalDefinition);
                    count.Total2DMonitorDataCount += cost2D;
                    if (CountingDictionary.IsUsedAs2DMonitorData(signalDefinition))
                    {
                        count.Used2DMonitorDataCount += cost2D;
                    }
                }
            }

            // Only parameters of type ModelParameter with a known ModelIndex contribute; other
            // parameter types are ignored.
            foreach (ParameterDefinition parameterDefinition in modelDefinition.PrmDM.Values)
            {
                if (parameterDefinition.ParameterType == ParameterType.ModelParameter)
                {
                    if (this._Dictionary.ContainsKey(parameterDefinition.ModelIndex))
                    {
                        Counting count = this._Dictionary[parameterDefinition.ModelIndex];
                        int cost = CountingDictionary.GetUsedModelParameterCost(parameterDefinition);
                        count.TotalModelParameterCount += cost;
                        if (CountingDictionary.IsUsedAsModelParameter(parameterDefinition))
                        {
                            count.UsedModelParameterCount += cost;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the highest MaxUsedCount across all models. The result is 0 for an empty
        /// dictionary, and also 0 when enumeration throws, such as after Dispose.
        /// </summary>
        public int GetMaxUsedCount()
        {
            try
            {
                int maxValue = 0;
                foreach (Counting count in this._Dictionary.Values)
                {
                    if (count.MaxUsedCount > maxValue)
                    {
                        maxValue = count.MaxUsedCount;
                    }
                }

                return maxValue;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Same reduction over MaxTotalCount, with 0 as the result for an empty or disposed
        /// dictionary.
        /// </summary>
        public int GetMaxTotalCount()
        {
            try
            {
                int maxValue = 0;
                foreach (Counting count in this._Dictionary.Values)
                {
                    if (count.MaxTotalCount > maxValue)
                    {
                        maxValue = count.MaxTotalCount;
                    }
                }

                return maxValue;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public int GetMaxUpperLimitCount()
        {
            try
            {
                // Starts at -1 to match Counting's initial limit, so -1 means no model has any
                // limit set or the dictionary is empty.
                int maxValue = -1;
                foreach (Counting count in this._Dictionary.Values)
                {
                    if (count.MaxUpperLimitCount > maxValue)
                    {
                        maxValue = count.MaxUpperLimitCount;
                    }
                }

                return maxValue;
            }
            catch (Exception)
            {
            }
            return -1;
        }

        public static bool IsUsedAsMonitorData(SignalDefinition signalDefinition)
        {
            try
            {
                // A null argument raises NullReferenceException here, and the catch below turns it
                // into false.
                return signalDefinition.Enabled;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsUsedAs2DMonitorData(SignalDefinition signalDefinition)
        {
            try
            {
                // Both flags are required, so a signal marked 2D but not enabled adds nothing to
                // the used 2D count.
                return signalDefinition.Enabled && signalDefinition.Enabled2D;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsUsedAsModelParameter(ParameterDefinition parameterDefinition)
        {
            try
            {
                return
                    parameterDefinition.ParameterType == ParameterType.ModelParameter && parameterDefinition.Enabled;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static int GetUsedMonitorDataCost(SignalDefinition signalDefinition)
        {
            return CountingDictionary.GetUsedItemCost(signalDefinition);
        }

        /// <summary>
        /// A non-array item costs 1. For arrays, only the element whose ArrayIndex is 1 carries the
        /// whole ArraySize and every other element costs 0, so each array is counted once. For
        /// example, an array of size 8 adds 8 through its index-1 element and 0 through the rest. A
        /// null argument gives 0.
        /// </summary>
        public static int GetUsedItemCost(CommonDefinition commonDefinition)
        {
            try
            {
                int val = 0;
                if (commonDefinition.IsArray)
                {
                    if (commonDefinition.ArrayIndex == 1)
                    {
                        val = commonDefinition.ArraySize;
                    }
                }
                else
                {
                    val = 1;
                }

                return val;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public static int GetUsed2DMonitorDataCost(SignalDefinition signalDefinition)
        {
            try
            {
                int val = 0;
                if (signalDefinition.IsArray)
                {
                    // In the 2D count an array uses a single slot, whatever its size: an array of
                    // size 8 contributes 1 through its index-1 element.
                    if (signalDefinition.ArrayIndex == 1)
                    {
                        val = 1;
                    }
                }
                else
                {
                    val = 1;
                }

                return val;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public static int GetUsedModelParameterCost(ParameterDefinition parameterDefinition)
        {
            // Parameters follow the same array rule as monitor data through GetUsedItemCost.
            return CountingDictionary.GetUsedItemCost(parameterDefinition);
        }
    }
}

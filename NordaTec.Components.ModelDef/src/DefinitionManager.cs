#region Using Directive
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
#endregion // Using Directive

namespace NordaTec.Components.ModelDef
{
  #region "TorveVia.ADXProject.ProjXfer.DefinitionManager" Class Definition

  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.DefinitionManager" Class.
  /// </summary>
  internal class DefinitionManager<T> : IDefinitionManager, IReadOnlyDictionary<string, T>, IDisposable where T : Definition
  {
    #region Private Fields
    /// <summary>
    /// Guards Dispose(bool) so a second call does nothing; the managed fields are released only
    /// once.
    /// </summary>
    private bool disposedValue;
    /// <summary>
    /// Represents the specified owner.
    /// </summary>
    private ModelDefinition _ModelDefinition;

    // Additional Declaration
    /// <summary>
    /// Namer instance being used.
    /// </summary>
    private UniqueNamer _UniqueNamer;
    private bool _Dirty;
    private OrderedDictionary _Dictionary;
    #endregion // Private Fields

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="DefinitionManager{T}"/> class.
    /// </summary>
    private DefinitionManager()
    {
      // Nothing to do
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DefinitionManager{T}"/> class.
    /// </summary>
    /// <param name="owner">Specifies whether to owner.</param>
    public DefinitionManager(ModelDefinition owner)
    {
      // OrderedDictionary keeps insertion order, so Save writes definitions in the order they were
      // added or inserted, and Insert can place one by position.
      _Dictionary = new OrderedDictionary();
      _ModelDefinition = owner;
    }
    #endregion // Constructor

    #region Destructor
    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing">Disposing flag.</param>
    protected virtual void Dispose(bool disposing)
    {
      if(!disposedValue)
      {
        if(disposing)
        {
          // Dispose managed resources.
          if(_UniqueNamer != null)
          {
            // The namer is cleared before it is disposed, so nothing it still holds refers to
            // definitions that are about to be disposed.
            _UniqueNamer.Clear();
            _UniqueNamer.Dispose();
            _UniqueNamer = null;
          }
          if(null != _Dictionary)
          {
            // Clear disposes every definition held here, so a disposed manager also disposes its
            // definitions; callers must not go on using them.
            Clear();
            _Dictionary = null;
          }
          _ModelDefinition = null;
        }

        disposedValue = true;
      }
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
    }
    #endregion // Destructor

    #region IReadOnlyDictionary<string, T> members
    /// <summary>
    /// Gets a collection of keys contained by the System.Collections.IReadOnlyDictionary[System.String,T].
    /// </summary>
    /// <value>A collection of keys contained by the System.Collections.IReadOnlyDictionary[System.String,T].</value>
    public IEnumerable<string> Keys
    {
      // OfType skips any key that is not a string, so Keys may hold fewer entries than Count if a
      // non-string key was ever stored.
      get { return _Dictionary.Keys.OfType<string>(); }
    }

    /// <summary>
    /// Gets a collection of values contained by the System.Collections.IReadOnlyDictionary[System.String,T].
    /// </summary>
    /// <value>A collection of values contained by the System.Collections.IReadOnlyDictionary[System.String,T].</value>
    public IEnumerable<T> Values
    {
      get { return _Dictionary.Values.OfType<T>(); }
    }

    /// <summary>
    /// Gets the number of elements in the collection.
    /// </summary>
    /// <value>The number of elements in the collection.</value>
    public int Count
    {
      get { return _Dictionary.Count; }
    }

    /// <summary>
    /// Gets the element that has the specified key in the read-only dictionary.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <returns>The element that has the specified key in the read-only dictionary.</returns>
    public T this[string key]
    {
      // Returns null when the key is missing or the stored value is not a T, because the indexer
      // of OrderedDictionary returns null for a missing key.
      get { return _Dictionary[key] as T; }
    }

    /// <summary>
    /// Determines whether the System.Collections.IReadOnlyDictionary[System.String,TValue]
    /// contains an element that has the specified key.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <returns>
    /// true if the System.Collections.IReadOnlyDictionary[System.String,TValue] contains an
    /// element that has the specified key; otherwise, false.
    /// </returns>
    public bool ContainsKey(string key)
    {
      return _Dictionary.Contains(key);
    }

    /// <summary>
    /// Gets the value that is associated with the specified key.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <param name="value">When this method returns, the value associated with the specified key, if the key is found;
    /// otherwise, the default value for the type of the value parameter.
    /// This parameter is passed uninitialized.</param>
    /// <returns>
    /// true if the object that implements System.Collections.IReadOnlyDictionary[System.String,TValue]
    /// contains an element that has the specified key; otherwise, false.
    /// </returns>
    public bool TryGetValue(string key, out T value)
    {
      if(key == null)
      {
        throw new ArgumentNullException("key");
      }
      else
      {
        // The result is false both for a missing key and for a key stored with a null value.
        value = ContainsKey(key) ? this[key] : default(T);
        return (value != null);
      }
    }
    #endregion // IReadOnlyDictionary<string, T> members

    #region IEnumerable<KeyValuePair<string, T>> members
    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A System.Collections.Generic.IEnumerator[System.Collections.Generic.KeyValuePair[System.String,T]]
    /// that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
    {
      // Builds a snapshot list, so the caller may add or remove definitions while enumerating
      // without breaking the loop.
      List<KeyValuePair<string, T>> items = new List<KeyValuePair<string, T>>();
      foreach(string key in Keys)
      {
        var item = new KeyValuePair<string, T>(key, this[key]);
        items.Add(item);
      }
      return items.GetEnumerator();
    }
    #endregion // IEnumerable<KeyValuePair<string, T>> members

    #region IEnumerable members
    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// A System.Collections.IEnumerator object that can be used to iterate through the collection.
    /// </returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      // The non-generic enumerator yields DictionaryEntry items from the live dictionary, not
      // KeyValuePair items, and is not a snapshot.
      return _Dictionary.GetEnumerator();
    }
    #endregion // IEnumerable members

    #region Property
    /// <summary>
    /// Gets the owner.
    /// </summary>
    /// <value>The owner.</value>
    public ModelDefinition Owner
    {
      get
      {
        return _ModelDefinition;
      }
    }

    /// <summary>
    /// Gets or sets the namer.
    /// </summary>
    /// <value>The namer.</value>
    public UniqueNamer Namer
    {
      get
      {
        return _UniqueNamer;
      }
      set
      {
        _UniqueNamer = value;
      }
    }

    /// <summary>
    /// Gets or sets the is dirty.
    /// </summary>
    /// <value>The is dirty.</value>
    public virtual bool IsDirty
    {
      get
      {
        // Any definition that is dirty makes the whole manager dirty, even when its own flag is
        // false.
        foreach(Definition def in _Dictionary.Values)
        {
          if(def.IsDirty)
          {
            return true;
          }
        }
        return _Dirty;
      }
      set
      {
        _Dirty = value;
        // Clearing the flag also clears every definition's flag, so a later read returns false;
        // setting it to true touches only the manager's own flag.
        if(!value)
        {
          foreach(Definition def in _Dictionary.Values)
          {
            def.IsDirty = false;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the sys dm.
    /// </summary>
    /// <value>The sys dm.</value>
    public virtual SystemDefManager SysDM
    {
      get
      {
        return _ModelDefinition == null ? null : _ModelDefinition.SysDM;
      }
    }

    /// <summary>
    /// Gets or sets the sub dm.
    /// </summary>
    /// <value>The sub dm.</value>
    public virtual SubsystemDefManager SubDM
    {
      get
      {
        return _ModelDefinition == null ? null : _ModelDefinition.SubDM;
      }
    }

    /// <summary>
    /// Gets or sets the BLK dm.
    /// </summary>
    /// <value>The BLK dm.</value>
    public virtual BlockDefManager BlkDM
    {
      get
      {
        return _ModelDefinition == null ? null : _ModelDefinition.BlkDM;
      }
    }

    /// <summary>
    /// Gets or sets the fp dm.
    /// </summary>
    /// <value>The fp dm.</value>
    public virtual FixedPointDefManager FpDM
    {
      get
      {
        return _ModelDefinition == null ? null : _ModelDefinition.FpDM;
      }
    }

    /// <summary>
    /// Gets or sets the file ID.
    /// </summary>
    /// <value>The file ID.</value>
    protected virtual string FileID
    {
      // The empty string here means the base class matches only a line reading "Begin,"; derived
      // managers override this to name their block.
      get { return string.Empty; }
    }
    #endregion // Property

    #region File I/O
    /// <summary>
    /// Loads the specified file.
    /// </summary>
    /// <param name="file">The file.</param>
    public virtual void Load(BEBFile file)
    {
      // Clear
      Clear();

      // Reads until an "End" line: each "Begin," plus FileID line starts one definition, and any
      // other line stops the load with an exception.
      string line = string.Empty;
      while(true)
      {
        // Read a line
        line = string.Empty;
        if(!file.ReadLine(ref line))
        {
          // Running out of lines before "End" is treated as a damaged file, not as an empty
          // collection.
          throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
        }

        bool isEnd = line == "End";
        if(isEnd)
        {
          break;
        }
        else if(line == "Begin," + FileID)
        {
          T definition = CreateDefinition();
          // A definition that reports a failed load is disposed and never added, so it does not
          // reach the dictionary or the namer.
          if(definition.Load(file))
          {
            Add(definition);
          }
          else
          {
            definition.Dispose();
          }
        }
        else
        {
          // Unknown file.
          throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier, line), file.FilePath);
        }
      }
      // Loaded content counts as saved, so IsDirty is reset after the Add calls have set it.
      IsDirty = false;
    }

    /// <summary>
    /// Saves the specified file.
    /// </summary>
    /// <param name="file">The file.</param>
    public virtual void Save(BEBFile file)
    {
      Save(file, -1);
    }

    /// <summary>
    /// Saves the specified file.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <param name="modelIndex">Index of the model.</param>
    public virtual void Save(BEBFile file, int modelIndex = -1)
    {
      // A modelIndex of -1 writes every model; any other value writes only the definitions of that
      // model. IsSavedOn lets each definition decide whether it belongs to this file.
      var values = from T v in _Dictionary.Values
                   where
                     (modelIndex == -1 || v.ModelIndex == modelIndex) && // Filtering
                     v.IsSavedOn(file)
                   select v;
      foreach(var definition in values)
      {
        file.WriteBeginLine(FileID);
        definition.Save(file);
        file.WriteEndLine(FileID);
      }
      // Resets the dirty flag even when a filter was applied, so definitions of other models that
      // were not written also become clean.
      IsDirty = false;
    }
    #endregion File I/O

    #region Method
    /// <summary>
    /// Copies the from.
    /// </summary>
    /// <param name="manager">The manager.</param>
    public virtual void CopyFrom(DefinitionManager<T> manager)
    {
      // A null source and copying onto itself are both ignored.
      if(manager == null)
      {
        return;
      }
      if(manager == this)
      {
        return;
      }

      // Any failure during the copy is passed on to the caller; the collection may be left partly
      // copied.
      try
      {
        // The hook is called with true before the definitions are copied and with false after, so
        // derived managers can prepare and then finish the copy.
        CopyFrom(manager, true);

        if(_UniqueNamer != null)
        {
          _UniqueNamer.Clear();
        }

        // Existing definitions are kept by key so that an object whose key also exists in the
        // source is reused instead of being recreated.
        OrderedDictionary backup = new OrderedDictionary();
        foreach(var definition in _Dictionary.Values)
        {
          T t = definition as T;
          backup.Add(t.Key, t);
        }
        _Dictionary.Clear();
        T newDefinition = default(T);

        foreach(var definition in manager.Values)
        {
          if(backup.Contains(definition.Key))
          {
            newDefinition = backup[definition.Key] as T;
            backup.Remove(definition.Key);
          }
          else
          {
            // A source key with no match here gets a fresh definition from CreateDefinition, so
            // derived managers must override it; the base version returns null.
            newDefinition = CreateDefinition();
          }
          newDefinition.CopyFrom(definition);
          Add(newDefinition);
          if(_UniqueNamer != null)
          {
            _UniqueNamer.Add(newDefinition);
          }
        }

        // Dispose instance of previous subsystem for recovery
        foreach(T definition in backup.Values)
        {
          // Definitions whose keys are no longer in the source are disposed here, after reuse has
          // taken the ones still needed.
          definition.Dispose();
        }
        backup.Clear();

        CopyFrom(manager, false);

        // Copy the dirty flag.
        IsDirty = manager.IsDirty;
      }
      catch(Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Adds the specified instance.
    /// </summary>
    /// <param name="definition">The definition.</param>
    public virtual void Add(T definition)
    {
      try
      {
        // A duplicate or null key throws and is swallowed, so the add is silently dropped and the
        // dirty flag stays unchanged.
        _Dictionary.Add(definition.Key, definition);
        IsDirty = true;
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Adds the next.
    /// </summary>
    /// <param name="definition">The definition.</param>
    /// <param name="target">The target.</param>
    public virtual void AddNext(T definition, T target)
    {
      Insert(definition, target, true);
    }

    /// <summary>
    /// Inserts the specified definition.
    /// </summary>
    /// <param name="definition">The definition.</param>
    /// <param name="target">The target.</param>
    /// <param name="next">if set to <c>true</c> [next].</param>
    public virtual void Insert(T definition, T target, bool next = false)
    {
      try
      {
        // Exists duplication
        if(ContainsKey(definition.Key))
        {
          // Nothing is inserted if the key already exists or the target is not held here.
          return;
        }

        if(!ContainsKey(target.Key))
        {
          return;
        }

        // Add
        int index = Keys.ToList().IndexOf(target.Key);
        if(next)
        {
          // With next set, the definition goes right after the target; otherwise it takes the
          // target's place and the target moves down one.
          index++;
        }
        _Dictionary.Insert(index, definition.Key, definition);
        IsDirty = true;
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Items the of.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public virtual T ItemOf(string key)
    {
      try
      {
        if(ContainsKey(key))
        {
          return this[key];
        }
      }
      catch(Exception)
      {
      }
      return default(T);
    }

    /// <summary>
    /// Removes the specified definition.
    /// </summary>
    /// <param name="definition">The definition.</param>
    public virtual void Remove(T definition)
    {
      // This overload always disposes the definition it removes.
      Remove(definition, true);
    }

    /// <summary>
    /// Removes the specified definition.
    /// </summary>
    /// <param name="definition">The definition.</param>
    /// <param name="dispose">if set to <c>true</c> [dispose].</param>
    public virtual void Remove(T definition, bool dispose)
    {
      try
      {
        // Dispose
        if(dispose) { definition.Dispose(); }
        // Namer
        if(_UniqueNamer != null) { _UniqueNamer.Remove(definition); }
        // Remove does nothing if the key is absent, but IsDirty is still set to true.
        _Dictionary.Remove(definition.Key);
        IsDirty = true;
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public virtual void Clear()
    {
      try
      {
        // Every definition is disposed before the dictionary is emptied, so references held
        // elsewhere become disposed objects.
        foreach(T definition in _Dictionary.Values)
        {
          definition.Dispose();
        }
        if(_UniqueNamer != null) { _UniqueNamer.Clear(); }
        _Dictionary.Clear();
        // An emptied collection counts as a change, so Load resets the flag after it has called
        // Clear.
        IsDirty = true;
      }
      catch(Exception)
      {
      }
    }

    /// <summary>
    /// Removes the specified model index.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    public virtual void Remove(int modelIndex)
    {
      try
      {
        // Matches are gathered first because Remove changes the dictionary, and changing it during
        // its own enumeration would throw.
        List<T> list = new List<T>();
        foreach(T definition in _Dictionary.Values)
        {
          if(definition.ModelIndex == modelIndex)
          {
            list.Add(definition);
          }
        }
        foreach(var definition in list)
        {
          Remove(definition);
        }
      }
      catch(Exception)
      {
      }
    }
    #endregion // Method

    #region Auxiliary Method
    /// <summary>
    /// Creates the definition.
    /// </summary>
    /// <returns></returns>
    protected virtual T CreateDefinition()
    {
      // The base manager cannot create definitions; Load and CopyFrom rely on a derived override.
      return default(T);
    }

    /// <summary>
    /// Initializes the name.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    protected virtual void InitName(int modelIndex)
    {
      if(_UniqueNamer == null)
      {
        return;
      }

      // Initial element name
      List<T> failedDefinitions = new List<T>();
      // First pass asks each definition of the model to set its name with true; those that fail
      // get a second try with false, after the others have taken their names.
      foreach(var definition in Values)
      {
        if(definition.ModelIndex == modelIndex)
        {
          if(!definition.InitName(true))
          {
            // Failed the initialization
            failedDefinitions.Add(definition);
          }
        }
      }
      foreach(var definition in failedDefinitions)
      {
        definition.InitName(false);
      }
    }

    /// <summary>
    /// Copies the from.
    /// </summary>
    /// <param name="manager">The manager.</param>
    /// <param name="preprocess">if set to <c>true</c> [preprocess].</param>
    protected virtual void CopyFrom(DefinitionManager<T> manager, bool preprocess)
    {
      // Nothing to do
    }

    /// <summary>
    /// Gets the BLK.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    /// <param name="blockName">Name of the BLK.</param>
    /// <param name="subsystemPath">The subsystem path.</param>
    /// <returns></returns>
    protected virtual BlockDefinition GetBlockDefinition(int modelIndex, string blockName, string subsystemPath)
    {
      foreach(var block in BlkDM.Values)
      {
        if(block.ModelIndex == modelIndex &&
           block.BlockName == blockName &&
           SubDM.ItemOf(block.SubsystemIDInSource).FullPathInInfo == subsystemPath)
        {
          return block;
        }
      }
      return null;
    }

    /// <summary>
    /// Gets the ID in source.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    /// <param name="logicalIOInfoRow">The logical IO information row.</param>
    /// <returns></returns>
    protected virtual string GetBlockIDInSource(int modelIndex, NordaTec.TcNgi.Components.IOSigInfoFileAccessor.IOSigInfo.LogicalIOInfoRow logicalIOInfoRow)
    {
      // Get subsystem path and parameter name
      string blockName = string.Empty;
      string subsystemPath = string.Empty;
      // Returns an empty string both when the row gives no block name and path and when no block
      // matches them.
      if(IOSigInfoFileAccessorUtil.GetBlockNameSubsystemPath(logicalIOInfoRow, modelIndex, out blockName, out subsystemPath))
      {
        BlockDefinition blockDef = GetBlockDefinition(modelIndex, blockName, subsystemPath);
        if(blockDef != null)
        {
          return blockDef.IDInSource;
        }
      }
      return string.Empty;

    }
    #endregion // Auxiliary Method
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.DefinitionManager" Class Definition
}

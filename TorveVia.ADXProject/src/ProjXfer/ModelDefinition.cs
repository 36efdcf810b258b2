#region Using Directive
using System;
using System.Collections.Generic;
using System.Linq;
#endregion // Using Directive

namespace TorveVia.ADXProject.ProjXfer
{
  #region "TorveVia.ADXProject.ProjXfer.ModelDefinition" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.ModelDefinition" Class.
  /// </summary>
  internal class ModelDefinition : IDisposable
  {
    #region Destructor
    #region IDisposable Support
    /// <summary>
    /// Guards Dispose(bool) so each manager is disposed only once.
    /// </summary>
    private bool disposedValue = false; // To detect redundant calls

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
          // Each manager is disposed and its field set to null, so after disposal SpecifiedDM
          // reports None and the *DM properties return null.
          if(_FixedPointDefManager != null)
          {
            _FixedPointDefManager.Dispose();
            _FixedPointDefManager = null;
          }
          if(_BlockDefManager != null)
          {
            _BlockDefManager.Dispose();
            _BlockDefManager = null;
          }
          if(_SFunctionDefManager != null)
          {
            _SFunctionDefManager.Dispose();
            _SFunctionDefManager = null;
          }
          if(_ParameterDefManager != null)
          {
            _ParameterDefManager.Dispose();
            _ParameterDefManager = null;
          }
          if(_SignalDefManager != null)
          {
            _SignalDefManager.Dispose();
            _SignalDefManager = null;
          }
          if(_SubsystemDefManager != null)
          {
            _SubsystemDefManager.Dispose();
            _SubsystemDefManager = null;
          }
          if(_SystemDefManager != null)
          {
            _SystemDefManager.Dispose();
            _SystemDefManager = null;
          }
        }

        disposedValue = true;
      }
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      Dispose(true);
    }
    #endregion
    #endregion // Destructor

    #region Private Fields
    private BlockDefManager _BlockDefManager;
    private FixedPointDefManager _FixedPointDefManager;
    private ParameterDefManager _ParameterDefManager;
    private SFunctionDefManager _SFunctionDefManager;
    private SignalDefManager _SignalDefManager;
    private SubsystemDefManager _SubsystemDefManager;
    private SystemDefManager _SystemDefManager;
    #endregion // Private Fields

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefinition"/> class.
    /// </summary>
    private ModelDefinition()
    {
      // Nothing to do
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefinition"/> class.
    /// </summary>
    /// <param name="specifiedDM">Specifies whether to specified DM.</param>
    public ModelDefinition(DMs specifiedDM = DMs.All)
    {
      // Only the managers whose flags are set are created; the others stay null, and every member
      // here checks for that.
      if((specifiedDM & DMs.SysDM) == DMs.SysDM)
      {
        _SystemDefManager = new SystemDefManager(this);
      }
      if((specifiedDM & DMs.SubDM) == DMs.SubDM)
      {
        _SubsystemDefManager = new SubsystemDefManager(this);
      }
      if((specifiedDM & DMs.SigDM) == DMs.SigDM)
      {
        _SignalDefManager = new SignalDefManager(this);
      }
      if((specifiedDM & DMs.PrmDM) == DMs.PrmDM)
      {
        _ParameterDefManager = new ParameterDefManager(this);
      }
      if((specifiedDM & DMs.SfDM) == DMs.SfDM)
      {
        _SFunctionDefManager = new SFunctionDefManager(this);
      }
      if((specifiedDM & DMs.BlkDM) == DMs.BlkDM)
      {
        _BlockDefManager = new BlockDefManager(this);
      }
      if((specifiedDM & DMs.FpDM) == DMs.FpDM)
      {
        _FixedPointDefManager = new FixedPointDefManager(this);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefinition"/> class.
    /// </summary>
    /// <param name="modelDefinition">The model definition.</param>
    public ModelDefinition(ModelDefinition modelDefinition) : this(modelDefinition.SpecifiedDM)
    {
      // Creates the same set of managers as the source and then copies each of them, giving an
      // independent copy of the source's definitions.
      CopyFrom(modelDefinition, modelDefinition.SpecifiedDM);
    }
    #endregion // Constructor

    #region Property
    /// <summary>
    /// Gets or sets the BLK dm.
    /// </summary>
    /// <value>The BLK dm.</value>
    public BlockDefManager BlkDM
    {
      get
      {
        return _BlockDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the fp dm.
    /// </summary>
    /// <value>The fp dm.</value>
    public FixedPointDefManager FpDM
    {
      get
      {
        return _FixedPointDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the PRM dm.
    /// </summary>
    /// <value>The PRM dm.</value>
    public ParameterDefManager PrmDM
    {
      get
      {
        return _ParameterDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the Sf dm.
    /// </summary>
    /// <value>The sf dm.</value>
    public SFunctionDefManager SfDM
    {
      get
      {
        return _SFunctionDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the sig dm.
    /// </summary>
    /// <value>The sig dm.</value>
    public SignalDefManager SigDM
    {
      get
      {
        return _SignalDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the sub dm.
    /// </summary>
    /// <value>The sub dm.</value>
    public SubsystemDefManager SubDM
    {
      get
      {
        return _SubsystemDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the sys dm.
    /// </summary>
    /// <value>The sys dm.</value>
    public SystemDefManager SysDM
    {
      get
      {
        return _SystemDefManager;
      }
    }

    /// <summary>
    /// Gets or sets the is dirty.
    /// </summary>
    /// <value>The is dirty.</value>
    public bool IsDirty
    {
      get
      {
        // True as soon as any existing manager is dirty; missing managers count as clean.
        if(IsSysDMDirty)
        {
          return true;
        }
        if(IsSubDMDirty)
        {
          return true;
        }
        if(IsSigDMDirty)
        {
          return true;
        }
        if(IsPrmDMDirty)
        {
          return true;
        }
        if(IsSfDMDirty)
        {
          return true;
        }
        if(IsBlkDMDirty)
        {
          return true;
        }
        if(IsFpDMDirty)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is SYS dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is SYS dm dirty; otherwise, <c>false</c>.</value>
    public bool IsSysDMDirty
    {
      get
      {
        return SysDM == null ? false : SysDM.IsDirty;
      }
      set
      {
        // The setter writes only on a real change, so setting false when the value is already
        // false does not walk every definition again.
        if(SysDM != null && SysDM.IsDirty != value)
        {
          SysDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is SUB dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is SUB dm dirty; otherwise, <c>false</c>.</value>
    public bool IsSubDMDirty
    {
      get
      {
        return SubDM == null ? false : SubDM.IsDirty;
      }
      set
      {
        if(SubDM != null && SubDM.IsDirty != value)
        {
          SubDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is SIG dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is SIG dm dirty; otherwise, <c>false</c>.</value>
    public bool IsSigDMDirty
    {
      get
      {
        return SigDM == null ? false : SigDM.IsDirty;
      }
      set
      {
        if(SigDM != null && SigDM.IsDirty != value)
        {
          SigDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is PRM dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is PRM dm dirty; otherwise, <c>false</c>.</value>
    public bool IsPrmDMDirty
    {
      get
      {
        return PrmDM == null ? false : PrmDM.IsDirty;
      }
      set
      {
        if(PrmDM != null && PrmDM.IsDirty != value)
        {
          PrmDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is sf dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is sf dm dirty; otherwise, <c>false</c>.</value>
    public bool IsSfDMDirty
    {
      get
      {
        return SfDM == null ? false : SfDM.IsDirty;
      }
      set
      {
        if(SfDM != null && SfDM.IsDirty != value)
        {
          SfDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is BLK dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is BLK dm dirty; otherwise, <c>false</c>.</value>
    public bool IsBlkDMDirty
    {
      get
      {
        return BlkDM == null ? false : BlkDM.IsDirty;
      }
      set
      {
        if(BlkDM != null && BlkDM.IsDirty != value)
        {
          BlkDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is fp dm dirty.
    /// </summary>
    /// <value><c>true</c> if this instance is fp dm dirty; otherwise, <c>false</c>.</value>
    public bool IsFpDMDirty
    {
      get
      {
        return FpDM == null ? false : FpDM.IsDirty;
      }
      set
      {
        if(FpDM != null && FpDM.IsDirty != value)
        {
          FpDM.IsDirty = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the specified DM.
    /// </summary>
    /// <value>The specified DM.</value>
    public DMs SpecifiedDM
    {
      get
      {
        // Built from the managers that exist, so it matches the flags given at construction until
        // disposal.
        DMs specifiedDM = DMs.None;
        if(SysDM != null)
        {
          specifiedDM |= DMs.SysDM;
        }
        if(SubDM != null)
        {
          specifiedDM |= DMs.SubDM;
        }
        if(SigDM != null)
        {
          specifiedDM |= DMs.SigDM;
        }
        if(PrmDM != null)
        {
          specifiedDM |= DMs.PrmDM;
        }
        if(SfDM != null)
        {
          specifiedDM |= DMs.SfDM;
        }
        if(BlkDM != null)
        {
          specifiedDM |= DMs.BlkDM;
        }
        if(FpDM != null)
        {
          specifiedDM |= DMs.FpDM;
        }
        return specifiedDM;
      }
    }
    #endregion // Property

    #region Method
    /// <summary>
    /// Resets the dirty.
    /// </summary>
    public void ResetDirty()
    {
      try
      {
        // Clearing each manager's flag also clears the flags of every definition it holds.
        IsSysDMDirty = false;
        IsSubDMDirty = false;
        IsSigDMDirty = false;
        IsPrmDMDirty = false;
        IsSfDMDirty = false;
        IsBlkDMDirty = false;
        IsFpDMDirty = false;
      }
      catch(Exception)
      {
      }

    }


    /// <summary>
    /// Removes the specified model index.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    public bool Remove(int modelIndex)
    {
      // Returns false if any manager throws; managers earlier in the order have already removed
      // that model's definitions by then.
      try
      {
        if(SysDM != null) { SysDM.Remove(modelIndex); }
        if(SubDM != null) { SubDM.Remove(modelIndex); }
        if(SigDM != null) { SigDM.Remove(modelIndex); }
        if(PrmDM != null) { PrmDM.Remove(modelIndex); }
        if(SfDM != null) { SfDM.Remove(modelIndex); }
        if(BlkDM != null) { BlkDM.Remove(modelIndex); }
        if(FpDM != null) { FpDM.Remove(modelIndex); }
        return true;
      }
      catch(Exception)
      {
      }
      return false;
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public bool Clear()
    {
      try
      {
        // The managers' own Clear calls swallow errors, so this normally returns true.
        if(SysDM != null) { SysDM.Clear(); }
        if(SubDM != null) { SubDM.Clear(); }
        if(SigDM != null) { SigDM.Clear(); }
        if(PrmDM != null) { PrmDM.Clear(); }
        if(SfDM != null) { SfDM.Clear(); }
        if(BlkDM != null) { BlkDM.Clear(); }
        if(FpDM != null) { FpDM.Clear(); }
        return true;
      }
      catch(Exception)
      {
      }
      return false;
    }

    /// <summary>
    /// Copies from.
    /// </summary>
    /// <param name="modelDefinition">The model definition.</param>
    /// <param name="specifiedDM">Specifies whether to specified DM.</param>
    public void CopyFrom(ModelDefinition modelDefinition, DMs specifiedDM = DMs.All)
    {
      if(modelDefinition == null)
      {
        return;
      }
      if(modelDefinition == this)
      {
        return;
      }
      // A manager is copied only when its flag is requested and both this model and the source
      // have that manager; the rest are left unchanged.
      if(specifiedDM == DMs.None)
      {
        return;
      }

      try
      {
        // The managers are copied in a fixed order, systems and subsystems first and fixed-point
        // formats last; any exception stops the remaining copies and is swallowed.
        if((specifiedDM & DMs.SysDM) == DMs.SysDM && SysDM != null && modelDefinition.SysDM != null)
        {
          SysDM.CopyFrom(modelDefinition.SysDM);
        }
        if((specifiedDM & DMs.SubDM) == DMs.SubDM && SubDM != null && modelDefinition.SubDM != null)
        {
          SubDM.CopyFrom(modelDefinition.SubDM);
        }
        if((specifiedDM & DMs.SigDM) == DMs.SigDM && SigDM != null && modelDefinition.SigDM != null)
        {
          SigDM.CopyFrom(modelDefinition.SigDM);
        }
        if((specifiedDM & DMs.PrmDM) == DMs.PrmDM && PrmDM != null && modelDefinition.PrmDM != null)
        {
          PrmDM.CopyFrom(modelDefinition.PrmDM);
        }
        if((specifiedDM & DMs.SfDM) == DMs.SfDM && SfDM != null && modelDefinition.SfDM != null)
        {
          SfDM.CopyFrom(modelDefinition.SfDM);
        }
        if((specifiedDM & DMs.BlkDM) == DMs.BlkDM && BlkDM != null && modelDefinition.BlkDM != null)
        {
          BlkDM.CopyFrom(modelDefinition.BlkDM);
        }
        if((specifiedDM & DMs.FpDM) == DMs.FpDM && FpDM != null && modelDefinition.FpDM != null)
        {
          FpDM.CopyFrom(modelDefinition.FpDM);
        }
      }
      catch(Exception)
      {
      }
    }
    #endregion // Method
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.ModelDefinition" Class Definition
}

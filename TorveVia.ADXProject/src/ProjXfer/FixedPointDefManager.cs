#region Using Directive
using System;
#endregion // Using Directive

namespace TorveVia.ADXProject.ProjXfer
{
  #region "TorveVia.ADXProject.ProjXfer.FixedPointDefManager" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.FixedPointDefManager" Class.
  /// </summary>
  internal class FixedPointDefManager : DefinitionManager<FixedPointDefinition>
  {
    #region Constants
    // Constants for saving the Fixed Point data
    private const string K_FILEID_FIXEDPOINT = "FixedPoint";
    /// <summary>
    /// The constant is not used anywhere in this class.
    /// </summary>
    private const string K_RTWFILEVER_7_2 = "7.2";
    #endregion // Constants

    #region Destructor
    #region IDisposable Support
    /// <summary>
    /// Redundant-call guard for this level; all release work is done in the base class.
    /// </summary>
    private bool disposedValue = false; // To detect redundant calls

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing">Disposing flag.</param>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if(!disposedValue)
      {
        disposedValue = true;
      }
    }

    #endregion
    #endregion // Destructor

    #region Private Fields
    #endregion // Private Fields

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="FixedPointDefManager"/> class.
    /// </summary>
    private FixedPointDefManager() : base(null)
    {
      // Nothing to do
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FixedPointDefManager"/> class.
    /// </summary>
    /// <param name="owner">Specifies whether to owner.</param>
    public FixedPointDefManager(ModelDefinition owner) : base(owner)
    {
      // Nothing to do
    }
    #endregion // Constructor

    #region Definition Manager
    /// <summary>
    /// Gets or sets the file ID.
    /// </summary>
    /// <value>The file ID.</value>
    protected override string FileID
    {
      // Load expects "Begin,FixedPoint" before each definition, and Save writes the same marker
      // around each one.
      get { return K_FILEID_FIXEDPOINT; }
    }
    #endregion // Definition Manager

    #region Method
    /// <summary>
    /// Gets the fixed point definition.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public FixedPointDefinition GetFixedPointDefinition(int modelIndex, int index)
    {
      // Any failure becomes null, the same result as an invalid index or a missing key.
      try
      {
        // Check the validity of index
        if(!FixedPointDefinition.IsValidIndex(index))
        {
          return null;
        }

        // Create ID
        string id = FixedPointDefinition.GetIDInSource(modelIndex, index);

        return ItemOf(id);
      }
      catch(Exception)
      {
      }
      return null;
    }
    #endregion // Method

    #region Auxiliary Method
    /// <summary>
    /// Creates the definition.
    /// </summary>
    /// <returns></returns>
    protected override FixedPointDefinition CreateDefinition()
    {
      // Each new definition is bound to this manager as its owner.
      return new FixedPointDefinition(this);
    }
    #endregion // Auxiliary Method
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.FixedPointDefManager" Class Definition
}

#region Using Directive
using System;
using System.Text;

#endregion // Using Directive

namespace NordaTec.Components.ModelDef
{
  #region "TorveVia.ADXProject.ProjXfer.FixedPointDefinition" Class Definition

  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.FixedPointDefinition" Class.
  /// </summary>
  internal class FixedPointDefinition : Definition
  {
    #region Constants
    /// <summary>
    /// This tag starts the single data line that holds one fixed-point definition.
    /// </summary>
    private const string K_FILEID_FIXEDPOINTINFO = "FixedPointInfo";
    private const string K_MODELID_PREFIX = "m";
    private const string K_ID_DELIMITER = ".";
    #endregion // Constants

    #region Destructor
    #region IDisposable Support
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
        if(disposing)
        {
          // Only the owner reference is dropped; the field values stay readable after Dispose.
          _FixedPointDefManager = null;
        }

        disposedValue = true;
      }
    }
    #endregion
    #endregion // Destructor

    #region Private Fields
    private FixedPointDefManager _FixedPointDefManager;
    private string _IDInSource = string.Empty;
    /// <summary>
    /// -1 marks an index that has not been set; IsValidIndex accepts only 0 or more.
    /// </summary>
    private int _Index = -1;
    /// <summary>
    /// Signed flag that takes "0" for an unsigned sum value, and "1" for a signed sum value.
    /// </summary>
    private bool _IsSigned;
    /// <summary>
    /// Used bit.
    /// </summary>
    private int _RequiredBits;
    private int _FixedExp;
    private double _FracSlope;
    private double _Bias;
    private double _LowerLimit;
    private double _UpperLimit;
    #endregion // Private Fields

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="FixedPointDefinition"/> class.
    /// </summary>
    private FixedPointDefinition()
    {
      // Nothing to do
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FixedPointDefinition"/> class.
    /// </summary>
    /// <param name="owner">Specifies whether to owner.</param>
    public FixedPointDefinition(FixedPointDefManager owner)
    {
      _FixedPointDefManager = owner;
    }
    #endregion // Constructor

    #region Definition
    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    /// <value>The key.</value>
    public override string Key
    {
      get { return _IDInSource; }
    }

    #endregion // Definition

    #region Property
    /// <summary>
    /// Gets or sets the ID in source.
    /// </summary>
    /// <value>The ID in source.</value>
    public string IDInSource
    {
      get
      {
        return _IDInSource;
      }
      set
      {
        if(_IDInSource != value)
        {
          _IDInSource = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    /// <value>The index.</value>
    public int Index
    {
      get
      {
        return _Index;
      }
      set
      {
        if(_Index != value)
        {
          _Index = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is signed.
    /// </summary>
    /// <value><c>true</c> if this instance is signed; otherwise, <c>false</c>.</value>
    public bool IsSigned
    {
      get
      {
        return _IsSigned;
      }
      set
      {
        if(_IsSigned != value)
        {
          _IsSigned = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the required bits.
    /// </summary>
    /// <value>The required bits.</value>
    public int RequiredBits
    {
      get
      {
        return _RequiredBits;
      }
      set
      {
        if(_RequiredBits != value)
        {
          _RequiredBits = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the fixed exp.
    /// </summary>
    /// <value>The fixed exp.</value>
    public int FixedExp
    {
      get
      {
        return _FixedExp;
      }
      set
      {
        if(_FixedExp != value)
        {
          _FixedExp = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the frac slope.
    /// </summary>
    /// <value>The frac slope.</value>
    public double FracSlope
    {
      get
      {
        return _FracSlope;
      }
      set
      {
        if(_FracSlope != value)
        {
          _FracSlope = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the bias.
    /// </summary>
    /// <value>The bias.</value>
    public double Bias
    {
      get
      {
        return _Bias;
      }
      set
      {
        if(_Bias != value)
        {
          _Bias = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the lower limit.
    /// </summary>
    /// <value>The lower limit.</value>
    public double LowerLimit
    {
      get
      {
        return _LowerLimit;
      }
      set
      {
        if(_LowerLimit != value)
        {
          _LowerLimit = value;
          IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Gets or sets the upper limit.
    /// </summary>
    /// <value>The upper limit.</value>
    public double UpperLimit
    {
      get
      {
        return _UpperLimit;
      }
      set
      {
        if(_UpperLimit != value)
        {
          _UpperLimit = value;
          IsDirty = true;
        }
      }
    }
    #endregion // Property

    #region File I/O
    /// <summary>
    /// Loads the specified file instance.
    /// </summary>
    /// <param name="file">The file instance.</param>
    /// <returns><c>true</c> if successful; otherwise <c>false</c>.</returns>
    public override bool Load(BEBFile file)
    {
      // Expects the tag and then eight values, in the same order Save writes them: ID, signed
      // flag, bits, exponent, slope, bias, lower limit, upper limit.
      string[] values = ReadLine(file, K_FILEID_FIXEDPOINTINFO, 8, false);
      IDInSource = values[1];
      // Signed
      IsSigned = (Convert.ToInt32(values[2]) == 1);
      // Required Bits
      RequiredBits = Convert.ToInt32(values[3]);
      FixedExp = Convert.ToInt32(values[4]);
      // Slope
      FracSlope = Convert.ToDouble(values[5]);
      // Bias
      Bias = Convert.ToDouble(values[6]);
      // Limit lower
      LowerLimit = Convert.ToDouble(values[7]);
      // Limit upper
      UpperLimit = Convert.ToDouble(values[8]);

      // Model Index, Index
      string[] splittedString = _IDInSource.Split(new string[] { K_ID_DELIMITER }, StringSplitOptions.None);
      // The ID has the form "m<model>.<index>". Substring(1) drops the one-letter prefix, so
      // "m2.5" gives ModelIndex 2 and Index 5. An ID without the delimiter throws here.
      ModelIndex = Convert.ToInt32(splittedString[0].Substring(1));
      Index = Convert.ToInt32(splittedString[1]);

      // End line
      ReadEndLine(file);

      // Always returns true; a malformed line throws instead of returning false.
      return true;
    }

    /// <summary>
    /// Saves the specified file instance.
    /// </summary>
    /// <param name="file">The file instance.</param>
    public override void Save(BEBFile file)
    {
      // A null file writes nothing; write errors are passed on to the caller.
      if(file == null)
      {
        return;
      }

      try
      {
        StringBuilder builder = new StringBuilder(K_FILEID_FIXEDPOINTINFO);
        AppendValue(builder, _IDInSource);
        // Signed or unsigned
        if(_IsSigned)
        {
          // The signed flag is written as 1 or 0, the form Load expects.
          AppendValue(builder, 1);
        }
        else
        {
          AppendValue(builder, 0);
        }
        // Required bit
        AppendValue(builder, _RequiredBits);
        AppendValue(builder, _FixedExp);
        AppendValue(builder, _FracSlope);
        AppendValue(builder, _Bias);
        AppendValue(builder, _LowerLimit);
        AppendValue(builder, _UpperLimit);

        // Add a line
        file.WriteLine(builder.ToString());
      }
      catch(Exception)
      {
        throw;
      }
    }
    #endregion // File I/O

    #region Method
    /// <summary>
    /// Copies the specified instance.
    /// </summary>
    /// <param name="definition">The instance.</param>
    public override void CopyFrom(Definition definition)
    {
      if(definition == null)
      {
        return;
      }

      // Passing any other Definition type makes obj null, and nothing is copied.
      FixedPointDefinition obj = definition as FixedPointDefinition;

      if(obj == null || obj == this)
      {
        return;
      }

      // Copies the base class state before this class's own fields.
      base.CopyFrom(definition);
      IDInSource = obj.IDInSource;
      Index = obj.Index;
      IsSigned = obj.IsSigned;
      RequiredBits = obj.RequiredBits;
      FixedExp = obj.FixedExp;
      FracSlope = obj.FracSlope;
      Bias = obj.Bias;
      LowerLimit = obj.LowerLimit;
      UpperLimit = obj.UpperLimit;
    }
    #endregion // Method

    #region Auxiliary Method
    /// <summary>
    /// Gets the ID in source.
    /// </summary>
    /// <param name="modelIndex">Index of the model.</param>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public static string GetIDInSource(int modelIndex, int index)
    {
      return K_MODELID_PREFIX + modelIndex.ToString() + K_ID_DELIMITER + index.ToString();
    }

    /// <summary>
    /// Determines whether [is valid index] [the specified index].
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>
    ///         <c>true</c> if [is valid index] [the specified index]; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsValidIndex(int index)
    {
      // Zero is a valid index; only negative values are rejected.
      return (0 <= index);
    }

    #endregion // Auxiliary Method
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.FixedPointDefinition" Class Definition
}

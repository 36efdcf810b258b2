#region Using Directive
using System;
using System.Runtime.Serialization;
#endregion // Using Directive

namespace TorveVia.ADXProject.ProjXfer
{
  #region "TorveVia.ADXProject.ProjXfer.ModelDefException" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.ModelDefException" Class.
  /// </summary>
  internal class ModelDefException : Exception
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefException"/> class.
    /// </summary>
    public ModelDefException()
    {
      // Nothing to do;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    public ModelDefException(string message) : base(message)
    {
      // Nothing to do;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="innerException">Specifies whether to inner exception.</param>
    protected ModelDefException(string message, Exception innerException) : base(message, innerException)
    {
      // Nothing to do;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ModelDefException"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    protected ModelDefException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Nothing to do;
    }
    #endregion // Constructor
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.ModelDefException" Class Definition

  #region "TorveVia.ADXProject.ProjXfer.TargetException" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.TargetException" Class.
  /// </summary>
  internal class TargetException : ModelDefException
  {
    #region Private field
    /// <summary>
    /// Starts as an empty array; the constructors replace it with whatever array is passed.
    /// </summary>
    private int[] _ModelIndices = new int[0];
    #endregion // Private field

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="TargetException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="modelIndices">Specifies whether to model indices.</param>
    public TargetException(string message, params int[] modelIndices) : base(message)
    {
      // The given array is stored as it is, so later changes to it by the caller show through
      // ModelIndices.
      _ModelIndices = modelIndices;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TargetException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="innerException">Specifies whether to inner exception.</param>
    /// <param name="modelIndices">Specifies whether to model indices.</param>
    public TargetException(string message, Exception innerException, params int[] modelIndices) : base(message, innerException)
    {
      _ModelIndices = modelIndices;
    }
    #endregion // Constructor

    #region Property
    /// <summary>
    /// Gets or sets the model indices.
    /// </summary>
    /// <value>The model indices.</value>
    public int[] ModelIndices
    {
      get
      {
        return _ModelIndices;
      }
    }
    #endregion // Property
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.TargetException" Class Definition

  #region "TorveVia.ADXProject.ProjXfer.InvalidModelInfoException" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.InvalidModelInfoException" Class.
  /// </summary>
  internal class InvalidModelInfoException : TargetException
  {
    #region Constructor

    /// <summary>
    /// Uses a fixed resource message; only the affected model indices vary.
    /// </summary>
    public InvalidModelInfoException(params int[] modelIndices) :
      base(TorveVia.ADXProject.Properties.Resources.Exception_DetectInvalidModelInformation, modelIndices)
    {
      // Nothing to do
    }
    #endregion // Constructor
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.InvalidModelInfoException" Class Definition

  #region "TorveVia.ADXProject.ProjXfer.FailProcessException" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.FailProcessException" Class.
  /// </summary>
  internal class FailProcessException : ModelDefException
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="FailProcessException"/> class.
    /// </summary>
    public FailProcessException() : base()
    {
      // Nothing to do;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FailProcessException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    public FailProcessException(string message) : base(message)
    {
      // Nothing to do;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FailProcessException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="innerException">Specifies whether to inner exception.</param>
    protected FailProcessException(string message, Exception innerException) : base(message, innerException)
    {
      // Nothing to do;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FailProcessException"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    protected FailProcessException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      // Nothing to do;
    }
    #endregion // Constructor
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.FailProcessException" Class Definition

  #region "TorveVia.ADXProject.ProjXfer.InvalidFileException" Class Definition
  /// <summary>
  /// Represents the "TorveVia.ADXProject.ProjXfer.InvalidFileException" Class.
  /// </summary>
  internal class InvalidFileException : ModelDefException
  {
    #region Private Field
    private string _FilePath = string.Empty;
    /// <summary>
    /// -1 means no line number is known; only the constructors that take lineCount set a real
    /// value.
    /// </summary>
    private int _LineCount = -1;
    #endregion // Private Field

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidFileException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="filePath">The file path.</param>
    public InvalidFileException(string message, string filePath) : base(message)
    {
      _FilePath = filePath;
      _LineCount = -1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidFileException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="innerException">Specifies whether to inner exception.</param>
    public InvalidFileException(string message, string filePath, Exception innerException) : base(message, innerException)
    {
      _FilePath = filePath;
      _LineCount = -1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidFileException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineCount">The line count.</param>
    public InvalidFileException(string message, string filePath, int lineCount) : base(message)
    {
      _FilePath = filePath;
      _LineCount = lineCount;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidFileException"/> class.
    /// </summary>
    /// <param name="message">Specifies whether to message.</param>
    /// <param name="filePath">The file path.</param>
    /// <param name="lineCount">The line count.</param>
    /// <param name="innerException">Specifies whether to inner exception.</param>
    public InvalidFileException(string message, string filePath, int lineCount, Exception innerException) : base(message, innerException)
    {
      _FilePath = filePath;
      _LineCount = lineCount;
    }
    #endregion // Constructor

    #region Property
    /// <summary>
    /// Gets or sets the file path.
    /// </summary>
    /// <value>The file path.</value>
    public string FilePath
    {
      get
      {
        return _FilePath;
      }
    }

    /// <summary>
    /// Gets the line count.
    /// </summary>
    /// <value>The line count.</value>
    public int LineCount
    {
      get
      {
        return _LineCount;
      }
    }
    #endregion // Property
  }
  #endregion // "TorveVia.ADXProject.ProjXfer.InvalidFileException" Class Definition
}

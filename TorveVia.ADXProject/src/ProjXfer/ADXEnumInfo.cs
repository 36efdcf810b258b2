using System;
using System.Windows.Forms;


namespace TorveVia.ADXProject.ProjXfer
{        
    /// <summary>
    /// Flags of the File save target data model 
    /// </summary>
    [Flags]
    internal enum DMs
    {
        None    = 0x00000000,
        SysDM   = 0x00000001,
        SubDM   = 0x00000002,
        SigDM   = 0x00000004,
        PrmDM   = 0x00000008,
        SfDM    = 0x00000010,
        BlkDM   = 0x00000020,
        FpDM    = 0x00000040,
        /// <summary>
        /// All is the OR of every single flag, 0x01 through 0x40, which gives 0x7F; a new flag must
        /// be added to it as well.
        /// </summary>
        All     = 0x0000007F,
    }

    /// <summary>
    /// Indicates the type of a file,which has <c>TorveVia.Model.SignalIO</c> or <c>TorveVia.Model.Parameter</c> information.
    /// </summary>
    internal enum SourceType
    {
        Unknown = 0,

        /// <summary>
        /// An include file.(.h)
        /// </summary>
        HeaderFile = 1,
        /// <summary>
        /// An information file defined user version.(.adxinfo)
        /// </summary>
        InfoFile,
        // a model report as source (no reader in this library)
        RTWReport,
    }

    internal enum DataKind
    {
        Unknown   = 0,

        Signal    = 1,
        Parameter = 2,
    }

    internal enum DataType
    {
        ///<summary>
        /// Real type data.
        ///
        ///<para>
        /// X is <c>real_T</c> or <c>float</c> or <c>double</c>.
        ///</para>
        ///</summary>
        Real = 0,
        ///<summary>
        /// Integer type data.
        ///
        ///<para>
        /// X is <c>int</c> or <c>int32_T</c> or etc.
        ///</para>
        ///</summary>
        Int,
        ///<summary>
        /// Select type data.(enum)
        ///
        ///<para>
        /// X is <c>int</c> or <c>int32_T</c> or etc.
        ///</para>
        ///</summary>
        Select,
        ///<summary>
        /// Character type data.
        ///
        ///<para>
        /// X is <c>char</c>.
        ///</para>
        ///</summary>
        Char,
    }
  
    internal enum ADXSystemType
    {
        /// <summary>
        /// Numbering starts at 1, so a zero value is not a defined system type.
        /// </summary>
        Packer = 1,
        FFT,
        AD4820,
        AD5433_35,
        AD5450,
        CADX,
        AD5436
    }

	internal enum FrontendType
	{
		AD7121,
		RTLinux,
		Win32
	}

	internal enum ParameterType
	{
		Model,
		System,
		// the name the parameter definitions use for model (subsystem block) parameters
		SubSystem = Model
	}

	internal enum LinkType
	{
		None,
		ReferModelInfo,
		IOSigRef
	}

	internal enum SetupPermission
	{
		Anytime,
		ModelHold,
		ReadOnly
	}

    internal enum UpdateType
    {
        Both,
        ModelOnly,
        IOOnly
    }

	internal enum ModelDataType
	{
        Double,
		Single,
		Int8,
		UInt8,
		Int16,
		UInt16,
		Int32,
		UInt32,
		Boolean,
        /// <summary>
        /// FixedPoint is pinned at 100 so that members added to the plain types above do not shift
        /// its value.
        /// </summary>
        FixedPoint = 100,
	}
	  
    internal enum ParameterDigit
    {
        /// <summary>
        /// The member index equals its number of digits, F0 = 0 up to F12 = 12.
        /// </summary>
        F0,F1,F2,F3,F4,F5,F6,F7,F8,F9,F10,F11,F12,
    }

    internal enum SignalDigit
    {
        /// <summary>
        /// Signals allow fewer digits than parameters, up to F10.
        /// </summary>
        F0,F1,F2,F3,F4,F5,F6,F7,F8,F9,F10,
    }
    
    internal enum StepStartEventType
    {
        SamplingClock,
        Timer
    }

	internal enum ReplaceMethod
	{
        /// <summary>
        /// 値を維持し、スクリプトからのData Set操作を許可しない（値を判定値に使用する場合などに適用）
        /// </summary>
        DontReplace,
        /// <summary>
        /// 初期値を変更し、そのスクリプト終了時に初期値を元に戻す処理を挿入する
        /// </summary>
        ReplaceInitalValueAndDeleteStoredValue,
        /// <summary>
        /// 初期値のみ変更する。（値を初期化・リセットする目的に使う）
        /// </summary>
        ReplaceInitalValueOnly,
	}
	internal enum SynchronousMethod
	{
		DependOnModelExecutionMode,
		AlwaysGetParameterFromTarget,
	}

	internal enum UniqueType
	{
		Unique,
		NotUnique,
		CaseSensitiveUnique,
	}

    internal enum DefaultType
    {
        /// <summary>
        /// Values are fixed explicitly, so reordering the members does not change them.
        /// </summary>
        SpecifiedValue = 0,
        PreviousFile   = 1,
        OtherFile      = 2,
    }

    internal enum HeaderTextType
    {
        Signal = 0,
        Parameter = 1,
        // the name the header text uses for block IO signals
        BlockIOSignal = Signal,
    }

    internal enum ArrayType
    {
        Separate,
        Array
    }
    internal enum PersistType
    {
        DoNotPersist=0,
        ParameterFile,
    }
}

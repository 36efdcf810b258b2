using System;
using NordaTec.Components.ModelDef.ComponentModel;
using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef
{
	/// <summary>
	/// 更新先タイプ
	/// </summary>
	internal enum UpdateType
	{
		/// <summary>
		/// 両方
		/// </summary>
		Both = 0,		
		
		/// <summary>
		/// モデル
		/// </summary>
		ModelOnly = 1,		
		
		/// <summary>
		/// IO
		/// </summary>
		IOOnly = 2,		
	}

    /// <summary>
    /// システム固有モデル種別
    /// </summary>
    internal enum ADXSystemType
    {
        /// <summary>
        /// ADX Packer
        /// </summary>
        Packer = 1,
        /// <summary>
        /// ADX FFT
        /// </summary>
        FFT = 2,
        /// <summary>
        /// ADX AD4820
        /// </summary>
        AD4820 = 3,
        /// <summary>
        /// ADX AD5433_5435
        /// </summary>
        AD5433_35 = 4,
        /// <summary>
        /// ADX AD5450
        /// </summary>
        AD5450 = 5,
        /// <summary>
        /// ADX CADX
        /// </summary>
        CADX = 6,
        /// <summary>
        /// ADX AD5436
        /// </summary>
        AD5436 = 7,
    }

	/// <summary>
	/// 定義データ整合性エミュレーションモード(差異表示機能用)
	/// </summary>
	internal enum UniqueType
	{
		/// <summary>
		/// 一意である
		/// </summary>
		Unique=0,
		/// <summary>
		/// 一意ではない
		/// </summary>
		NotUnique=1,
		/// <summary>
		/// 大文字小文字を区別して、一意である
		/// </summary>
		CaseSensitiveUnique=2,
	}

    /// <summary>
    /// ドキュメント区分
    /// </summary>
    [Flags]
    internal enum DMs
    {
        /// <summary>
        /// Each document kind has its own bit so kinds can be combined. All is the OR of the seven
        /// bits: 0x01 through 0x40 together give 0x7F. A new kind needs 0x80, and All must grow
        /// with it.
        /// </summary>
        None    = 0x00,
        SysDM   = 0x01,
        SubDM   = 0x02,
        SigDM   = 0x04,
        PrmDM   = 0x08,
        SfDM    = 0x10,
        BlkDM   = 0x20,
        FpDM    = 0x40,
        All     = 0x7F,
    };

    /// <summary>
    /// IOInfoファイルの入出力区分
    /// </summary>
    internal enum SourceType
    {
        /// <summary>
        /// 不明な入出力区分
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// モデルヘッダファイルと比較した（またはエクスポートした）IOInfoファイルの入出力区分
        /// </summary>
        HeaderFile = 1,
        /// <summary>
        /// システムファイルと比較した（またはインポートした）IOInfoファイルの入出力区分
        /// </summary>
        InfoFile = 2
    }
    /// <summary>
    /// IOInfoファイルのエクスポート・インポート時の文字列基準
    /// </summary>
    internal enum FrontendType
    {
        /// <summary>
        /// モデルヘッダファイルに記載されている文字列（AD7121ボードなど）
        /// </summary>
        AD7121 = 0,
        /// <summary>
        /// (未使用)
        /// </summary>
        RTLinux = 1,
        /// <summary>
        /// Win32
        /// </summary>
        Win32 = 2,
        // the DSP board front end (AD7121)
        Dsp = AD7121
    }

	/// <summary>
	/// VはシグナルのV、EはパラメーターのE
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(EnumDisplayNameConverter))]
	internal enum SignalDigit
	{
		/// <summary>
		/// The numeric value of each member equals the digit count it shows, so casting to int
		/// gives the count; signals allow 0 to 10.
		/// </summary>
		[LocalizedEnumDisplayName("0")]
		F0 = 0 ,
		[LocalizedEnumDisplayName("1")]
		F1 = 1 ,
		[LocalizedEnumDisplayName("2")]
		F2 = 2 ,
		[LocalizedEnumDisplayName("3")]
		F3 = 3 ,
		[LocalizedEnumDisplayName("4")]
		F4 = 4 ,
		[LocalizedEnumDisplayName("5")]
		F5 = 5 ,
		[LocalizedEnumDisplayName("6")]
		F6 = 6 ,
		[LocalizedEnumDisplayName("7")]
		F7 = 7 ,
		[LocalizedEnumDisplayName("8")]
		F8 = 8 ,
		[LocalizedEnumDisplayName("9")]
		F9 = 9 ,
		[LocalizedEnumDisplayName("10")]
		F10 = 10,
	}

    /// <summary>
    /// S EはシグナルのS、パラメータのE
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(EnumDisplayNameConverter))]
    internal enum ParameterDigit
    {
        /// <summary>
        /// Parameters allow 0 to 12 digits, two more than SignalDigit, so a value above 10 has no
        /// SignalDigit counterpart.
        /// </summary>
        [LocalizedEnumDisplayName("0")]
        F0 = 0,
        [LocalizedEnumDisplayName("1")]
        F1 = 1,
        [LocalizedEnumDisplayName("2")]
        F2 = 2,
        [LocalizedEnumDisplayName("3")]
        F3 = 3,
        [LocalizedEnumDisplayName("4")]
        F4 = 4,
        [LocalizedEnumDisplayName("5")]
        F5 = 5,
        [LocalizedEnumDisplayName("6")]
        F6 = 6,
        [LocalizedEnumDisplayName("7")]
        F7 = 7,
        [LocalizedEnumDisplayName("8")]
        F8 = 8,
        [LocalizedEnumDisplayName("9")]
        F9 = 9,
        [LocalizedEnumDisplayName("10")]
        F10 = 10,
        [LocalizedEnumDisplayName("11")]
        F11 = 11,
        [LocalizedEnumDisplayName("12")]
        F12 = 12,
    }

	/// <summary>
	/// データクラス
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(EnumDisplayNameConverter))]
	internal enum ModelDataType
	{
		/// <summary>
		/// The attribute text is what EnumDisplayNameConverter shows in place of the member name;
		/// values 0 to 8 are consecutive.
		/// </summary>
		[LocalizedEnumDisplayName("double")]
		Double = 0 ,	//浮動小数点型
		
		[LocalizedEnumDisplayName("single")]
		Single = 1 ,	//単精度浮動小数点型
		
		[LocalizedEnumDisplayName("int8")]
		Int8   = 2 ,	//符号付き8ビット整数型
		
		[LocalizedEnumDisplayName("uint8")]
		UInt8  = 3 ,	//符号なし8ビット整数型
		
		[LocalizedEnumDisplayName("int16")]
		Int16  = 4 ,	//符号付き16ビット整数型
		
		[LocalizedEnumDisplayName("uint16")]
		UInt16 = 5 ,	//符号なし16ビット整数型
		
		[LocalizedEnumDisplayName("int32")]
		Int32  = 6 ,	//符号付き32ビット整数型
		
		[LocalizedEnumDisplayName("uint32")]
		UInt32 = 7 ,	//符号なし32ビット整数型
		
		[LocalizedEnumDisplayName("boolean")]
		Boolean = 8 ,	//ブール型

		/// <summary>
		/// FixedPoint stands apart at 100; GetFixedPointDefinition in TextEditingPropertyConverter
		/// compares against this member to decide whether an FpDM lookup is made.
		/// </summary>
		[LocalizedEnumDisplayName("fixed point")]
		FixedPoint = 100 ,	//固定小数点型

		// 64-bit integers, two slots per value
		DoubleWord = 101,
		DoubleWordUnsigned = 102,
	};

	/// <summary>
	/// データタイプ
	/// </summary>
	internal enum DataType
	{
        /// <summary>
        /// 実数
        /// </summary>
        Real=0,
        /// <summary>
        /// 整数。現在は使用していない。
        /// </summary>
		Int=1,
        /// <summary>
        /// 選択ボックスによる入力
        /// </summary>
		Select=2,
        /// <summary>
        /// 文字列
        /// </summary>
		Char=3,
	};

	/// <summary>
	/// シグナルのリンク方法
	/// </summary>
	internal enum LinkType
	{
		/// <summary>
		/// None is 0, so a LinkType field left unassigned means no link.
		/// </summary>
		None = 0, 
		/// <summary>
		///  モデル情報
		/// </summary>
		ReferModelInfo = 1, 
		/// <summary>
		///  IO信号参照
		/// </summary>
		IOSigRef = 2 
	}

    /// <summary>
    /// データの種類
    /// </summary>
	internal enum DataKind
	{
        /// <summary>
        /// 不明なデータの種類
        /// </summary>
		Unknown = 0,
        /// <summary>
        /// シグナルのデータの種類
        /// </summary>
		Signal = 1,
        /// <summary>
        /// パラメータのデータの種類
        /// </summary>
		Parameter = 2
	}


	/// <summary>
	/// シグナルの出力タイミングイベント
	/// </summary>
	internal enum StepStartEventType
	{
		/// <summary>
		/// サンプリングクロック
		/// </summary>
		SamplingClock = 0,
		/// <summary>
		/// クロック
		/// </summary>
		Timer = 1,
	}

	/// <summary>
	/// パラメータのタイプ
	/// </summary>
	internal enum ParameterType
	{
		/// <summary>
		/// モデルパラメータ
		/// </summary>
		Model = 0,
		/// <summary>
		/// システムパラメータ
		/// </summary>
		System = 1,
		/// <summary>
		/// ユーザパラメータ
		/// </summary>
		User = 2,
		// names the managers use for model (block) parameters
		Block = Model,
		ModelParameter = Model,
	}


	/// <summary>
	/// 配列タイプ
	/// </summary>
	internal enum ArrayType
	{
		/// <summary>
		/// 配列をまとめない
		/// </summary>
		Separate = 0,
		/// <summary>
		/// 配列をまとめる
		/// </summary>
		Array = 1,
	}

	/// <summary>
	/// 同期化方法
	/// </summary>
	internal enum SynchronousMethod {
		/// <summary>
		/// モデル実行動作モードで取得方式を決める
		/// </summary>
		DependOnModelExecutionMode = 0, 
		/// <summary>
		/// 常にターゲットから取得
		/// </summary>
		AlwaysGetParameterFromTarget = 1}

	// The semicolon after the closing brace is allowed by C# and changes nothing.
	;

	/// <summary>
	/// 設定権限
	/// </summary>
    [System.ComponentModel.TypeConverter(typeof(EnumDisplayNameConverter))]
    internal enum SetupPermission
    {
        /// <summary>
        /// These arguments are key-style names, unlike the digit and data type enums, which pass
        /// the visible text itself; all use the same attribute.
        /// </summary>
        [LocalizedEnumDisplayName("EnumSetupPermission_DisplayName_Anytime")]
        Anytime = 0,
        [LocalizedEnumDisplayName("EnumSetupPermission_DisplayName_ModelHold")]
        ModelHold = 1,
        [LocalizedEnumDisplayName("EnumSetupPermission_DisplayName_ReadOnly")]
        ReadOnly = 2
    }

	/// <summary>
	/// 不揮発化方法
	/// </summary>
	internal enum PersistType
	{
		/// <summary>
		/// 保存しない
		/// </summary>
		DoNotPersist = 0,
		/// <summary>
		/// 保存する
		/// </summary>
		ParameterFile = 1
	}

	/// <summary>
	/// 初期値設定タイプ
	/// </summary>
	internal enum DefaultType
	{
		/// <summary>
		/// 値設定
		/// </summary>
		SpecifiedValue = 0,
		/// <summary>
		/// 過去結果
		/// </summary>
		PreviousFile = 1,
		/// <summary>
		/// 他結果
		/// </summary>
		OtherFile=2,
	}

	/// <summary>
	/// 保存された値の置換方法
	/// </summary>
	internal enum ReplaceMethod
	{
		/// <summary>
		/// 置換しない
		/// </summary>
		DontReplace = 0,
		/// <summary>
		/// 保存された値を破棄し初期値を置換する
		/// </summary>
		ReplaceInitalValueAndDeleteStoredValue = 1,
		/// <summary>
		/// 初期値のみ置換する
		/// </summary>
		ReplaceInitalValueOnly = 2
	}

	/// <summary>
	/// スコープ情報の使用区分
	/// </summary>
	internal enum HeaderTextType
	{
		/// <summary>
		/// シグナルのスコープ情報で使用
		/// </summary>
		Signal,
		/// <summary>
		/// パラメータのスコープ情報で使用
		/// </summary>
		Parameter
	}
}

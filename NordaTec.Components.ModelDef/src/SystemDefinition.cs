/*
 * Holds the settings of one real-time model system definition and moves them to and from a
 * comma-separated definition file. Every public setter stores the new value and raises IsDirty
 * only when the value actually changes. Load reads the SystemInfo line by field position, so
 * older, shorter lines still load and the missing fields keep their defaults. For files with a
 * FileVersion above 1, Load also reads a Source line and an optional IsConvertedSourceID line.
 * Save writes the fields back in the same positions, CopyFrom copies every setting through the
 * setters, and InitProperty and UpdateProperty fill the settings from an ADXPRTSCommInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NordaTec.Components.ModelDef.calneNixInformation;

namespace NordaTec.Components.ModelDef
{
    // 測定パラメータ定義を保持するクラス
    internal class SystemDefinition : Definition, IDisposable
    {
        //
        // メンバー定義
        //

        /// <summary>Packer用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_PACKER = "AD5431-01PanelDef.txt";

        /// <summary>フロントエンド用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_FFT = "AD5432-02PanelDef.txt";

        /// <summary>AD4820用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_AD4820 = "AD4820PanelDef.txt";

        /// <summary>AD5433-35用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_AD5433_35 = "AD5433_35PanelDef.txt";

        /// <summary>AD5450用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_AD5450 = "AD5450PanelDef.txt";

        /// <summary>CADX用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_CADX = "AD7011-EVAPanelDef.txt";

        /// <summary>AD5436用パネル定義ファイル名</summary>
        public const string K_ADXPANELDEF_AD5436 = "AD5436PanelDef.txt";

        /// <summary>ADX用パネル定義ファイル検索用パスターン</summary>
        public const string K_ADXPANELDEF_SEARCHPATTERN = "AD*PanelDef.txt";

        /// <summary>
        /// Load falls back to this folder name when the SystemInfo line has no field 20, the
        /// frontend is RTLinux and the system is ADX.
        /// </summary>
        public const string K_OLDTARGETFOLDER = "ADX1";

        /// <summary>ターゲットルートフォルダ名の先頭文字列</summary>
        public const string K_TARGETFOLDER_PREFIX = "Target_";

        /// <summary>インデックス番号境界セパレータ(ソース)</summary>
        private const string K_INDEXBOUNDSEPARATOR_SOURCE = "//";

        /// <summary>インデックス番号境界セパレータ(値)</summary>
        private const string K_INDEXBOUNDSEPARATOR_VALUE = "/";

        /// <summary>システム情報ファイル識別子</summary>
        private const string K_FILEID_SYSTEMINFO = "SystemInfo";

        /// <summary>ソースファイル情報識別子</summary>
        private const string K_FILEID_SOURCE = "Source";

        /// <summary>ソースファイルID変換情報識別子</summary>
        private const string K_FILEID_ISCONVERTEDSOURCEID = "IsConvertedSourceID";

        /// <summary>RTWファイルバージョン"0.0"</summary>
        private const string K_RTWFILEVER_0_0 = "0.0";

        /// <summary>シグナル定義と区別するためのモデル名の先頭文字列</summary>
        private const string K_MODELNAME_PREFIX = "Model_";

        /// <summary>
        /// Becomes true on the first Dispose(bool) call, so a later call does not clear the owner
        /// again.
        /// </summary>
        private bool disposedValue;

        /// <summary>システム定義管理オブジェクトへの参照</summary>
        private SystemDefManager _SystemDefManager = null;

        /// <summary>フロントエンドの種類</summary>
        private FrontendType _FrontendType;

        /// <summary>ADXシステムであることを表すフラグ</summary>
        private bool _IsADXSystem = false;

        /// <summary>モデル同期を行うかどうかを示すフラグ(AD5433~35対応以降)</summary>
        private bool _ModelSynchronization = false;

        /// <summary>全モデルデータタイプをサポートするかどうかを示すフラグ</summary>
        private bool _SupportAllModelDataType = false;

        /// <summary>ＩＯ設定利用フラグ</summary>
        private bool _UseIOConfig = false;

        /// <summary>パラメータ反映処理方法</summary>
        private SynchronousMethod _ParameterSynchronousMethod;

        /// <summary>モデル作成ソースの種類</summary>
        private SourceType _ModelSourceType;

        /// <summary>表示時の名称</summary>
        private string _Label = string.Empty;

        /// <summary>フロントエンドが複数台ある場合のフロントエンド番号</summary>
        private int _DeviceNumber = 1;

        /// <summary>リアルタイムモデルの実行コンピュータのアドレス</summary>
        private string _IPAddress = string.Empty;

        /// <summary>リアルタイムモデルの実行ファイル</summary>
        private string _ModelExecutableFile = string.Empty;

        /// <summary>ADX実行ファイルコピー時のコンピュータ名</summary>
        private string _ComputerName = string.Empty;

        /// <summary>ADXシステムの種類</summary>
        private NordaTec.Components.ModelDef.ADXSystemType _ADXSystemType = ADXSystemType.Packer;

        /// <summary>ADXシステム付属パネル定義ファイル</summary>
        private string _ADXPanelDefFile = SystemDefinition.K_ADXPANELDEF_PACKER;

        /// <summary>入力データバッファのサイズ</summary>
        private int _THDataBufferSize = 100000;

        /// <summary>チェックサム</summary>
        private double[] _Checksum = new double[4];

        /// <summary>作成／変更日</summary>
        private System.DateTime _CreationDate = DateTime.FromOADate(0);

        /// <summary>同期処理番号(AD5433~35対応以降)</summary>
        private int _SynchronizationOrder = -1;

        /// <summary>ターゲットルートフォルダ名</summary>
        private string _TargetFolder = string.Empty;

        /// <summary>使用するRTWファイルのバージョン</summary>
        private System.Version _RTWFileVersion = CommonUtil.GetRTWFileVersion(K_RTWFILEVER_0_0);

        /// <summary>ADX入力データバッファのサイズ</summary>
        private int _ADXTHDataBufferSize = 10000;

        /// <summary>CADXシステム付属パネル定義ファイル</summary>
        private string _CADXPanelDefFile = string.Empty;

        /// <summary>データ監視の実施件数上限(-1の場合は上限なし)</summary>
        private int _UpperLimitMonitorDataCount = -1;

        /// <summary>2D データ監視の実施件数上限(-1の場合は上限なし)</summary>
        private int _UpperLimit2DMonitorDataCount = -1;

        /// <summary>モデルパラメータの選択数上限(-1の場合は上限なし)</summary>
        private int _UpperLimitModelParameterCount = -1;

        /// <summary>ＩＯ設定ファイルパス</summary>
        private string _IOProjectFilePath = string.Empty;

        /// <summary>同期パルス毎同期</summary>
        private bool _SynchronousUpdate = true;

        /// <summary>更新方法</summary>
        private UpdateType _UpdateType = UpdateType.ModelOnly;

        /// <summary>シグナル選択時のインデックス番号情報</summary>
        private System.Collections.Generic.Dictionary<string /*モデル名*/, IndexBounds> _SignalIndexBounds = new System.Collections.Generic.Dictionary<string, IndexBounds>();

        /// <summary>モデルパラメータ選択時のインデックス番号情報</summary>
        private System.Collections.Generic.Dictionary<string /*モデル名*/, IndexBounds> _ParameterIndexBounds = new System.Collections.Generic.Dictionary<string, IndexBounds>();

        /// <summary>ＩＯ入出力ソースディレクトリ</summary>
        private string _ModelSourceDirPath = string.Empty;

        /// <summary>ソースファイルのIDを半角ASCIIに変換するかどうかを表すフラグ</summary>
        private bool _IsConvertedSourceID = true;

        /// <summary>古いターゲットフォルダ名</summary>
        private string _OldTargetFolder = string.Empty;

        /// <summary>
        /// Neither Load nor Save reads or writes this flag. Only the protected NewModule property
        /// and CopyFrom touch it, so it is kept in memory alone.
        /// </summary>
        private bool _NewModule = true;

        /// <summary>
        /// Like _NewModule, this flag is not stored in the definition file. It moves between
        /// instances only through CopyFrom.
        /// </summary>
        private bool _DeleteModule = true;

        //
        // コンストラクタ
        //

        // 定義生成を禁止するためprivateを使用
        private SystemDefinition()
        {

        }

        // システム定義管理オブジェクトを指定して定義を生成する
        public SystemDefinition(SystemDefManager owner)
        {
            // The owner must not be null, because its Namer is read straight away. The Namer is
            // shared so that the Name setter checks uniqueness in the same name space the owner
            // uses.
            _SystemDefManager = owner;
            Namer = _SystemDefManager.Namer;
        }

        //
        // デストラクタ
        //
        protected override void Dispose(bool disposing)
        {
            //管理下のリソースを解放
            base.Dispose(disposing);

            // アンマネージ以外の管理下のリソースを解放
            if (!disposedValue)
            {
                // Managed state is released only on an explicit Dispose. Once the owner reference
                // is dropped, Owner returns null.
                if (disposing)
                {
                    _SystemDefManager = null;
                }
                disposedValue = true;
            }
        }


        //
        // プロパティ
        //
        #region プロパティ

        /// <summary>システム定義管理オブジェクトへの参照</summary>
        public SystemDefManager Owner
        {
            // Returns null after Dispose(true) has run.
            get { return _SystemDefManager; }
        }

        /// <summary>定義の識別キー</summary>
        public override string Key
        {
            // The key comes from ModelIndex, not from Name. For example, ModelIndex 3 gives
            // "Model_3", so renaming a definition leaves its key unchanged, while changing
            // ModelIndex changes it.
            get { return GetKey(this.ModelIndex); }
        }

        /// <summary>定義の名前</summary>
        public string Name
        {
            // This property is declared without override, so the uniqueness check below runs only
            // when the call goes through a SystemDefinition reference. A call through a Definition
            // reference uses the base setter directly.
            get { return base.Name; }
            set
            {
                // Assigning the current name does nothing. Without this check, the name would be
                // tested for uniqueness against itself and rejected. Load assigns Name through
                // this setter, so a duplicate name in a file raises ArgumentException.
                if (this.Name != value)
                {
                    // 名前の変更を試みる
                    if (Namer != null)
                    {
                        // 使用する名前空間のルールに名前の変更を通知
                        if (Namer.ValidateUniqueName(value) == UniqueType.Unique)
                        {
                            // 名前空間から定義を削除
                            Namer.Remove(this);

                            // 名前を変更してから名前空間に入れ直す
                            base.Name = value;
                            // The definition is added back only after base.Name has changed, so
                            // the name space records it under the new name.
                            Namer.Add(this);
                        }
                        else
                        {
                            // 使用不可能な名称を指定した
                            throw new ArgumentException();
                        }
                    }
                    else
                    {
                        // 名前を変更する
                        base.Name = value;
                    }
                }
            }
        }

        /// <summary>表示時の名称</summary>
        public string Label
        {
            get { return _Label; }
            set
            {
                // Most setters below follow this same pattern. As a result, assigning an equal
                // value, as Load and CopyFrom often do, does not mark the definition dirty.
                if (_Label != value)
                {
                    _Label = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>フロントエンドが複数台ある場合のフロントエンド番号</summary>
        public int DeviceNumber
        {
            get { return _DeviceNumber; }
            set
            {
                if (_DeviceNumber != value)
                {
                    _DeviceNumber = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>リアルタイムモデルの実行コンピュータのアドレス</summary>
        public string IPAddress
        {
            get { return _IPAddress; }
            set
            {
                if (_IPAddress != value)
                {
                    _IPAddress = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>フロントエンドの種類</summary>
        public FrontendType FrontendType
        {
            get { return _FrontendType; }
            set
            {
                if (_FrontendType != value)
                {
                    _FrontendType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>リアルタイムモデルの実行ファイル</summary>
        public string ModelExecutableFile
        {
            get { return _ModelExecutableFile; }
            set
            {
                if (_ModelExecutableFile != value)
                {
                    _ModelExecutableFile = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ADX実行ファイルコピー時のコンピュータ名</summary>
        public string ComputerName
        {
            get { return _ComputerName; }
            set
            {
                if (_ComputerName != value)
                {
                    _ComputerName = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ADXシステムであることを表すフラグ</summary>
        public bool IsADXSystem
        {
            get { return _IsADXSystem; }
            set
            {
                if (_IsADXSystem != value)
                {
                    _IsADXSystem = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ADXシステムの種類</summary>
        public ADXSystemType ADXSystemType
        {
            get { return _ADXSystemType; }
            set
            {
               if( _ADXSystemType != value)
                {
                    _ADXSystemType = value;
                    IsDirty = true;

                    //CADX以外の場合には、デフォルトのパネル定義名を使用する
                    if (_ADXSystemType != ADXSystemType.CADX)
                    {
                        // Only an actual change of type resets the panel file to that type's
                        // default. A CADX type keeps whatever file is set. Load and CopyFrom
                        // assign ADXPanelDefFile after the type, so their stored file name
                        // overrides this default.
                        ADXPanelDefFile = GetADXPanelDefFile(_ADXSystemType);
                    }
                }
            }
        }

        /// <summary>ADXシステム付属パネル定義ファイル</summary>
        public string ADXPanelDefFile
        {
            get { return _ADXPanelDefFile; }
            set
            {
                if (_ADXPanelDefFile != value)
                {
                    _ADXPanelDefFile = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>入力データバッファのサイズ</summary>
        public int THDataBufferSize
        {
            get { return _THDataBufferSize; }
            set
            {
                if (_THDataBufferSize != value)
                {
                    _THDataBufferSize = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>チェックサム</summary>
        public double[] Checksum
        {
            get { return _Checksum; }
            set
            {
                // Passing back the array returned by the getter is a no-op, since the getter
                // returns the internal array itself.
                if (_Checksum != value)
                {
                    // The values are copied element by element into the existing four-element
                    // array instead of replacing it, so the length stays 4. The value must
                    // therefore have at least four elements. IsDirty is set only if some element
                    // differs.
                    for (int index = 0; index < _Checksum.Length; index++)
                    {
                        if (_Checksum[index] != value[index])
                        {
                            _Checksum[index] = value[index];
                            IsDirty = true;
                        }
                    }
                }
            }
        }

        /// <summary>作成／変更日</summary>
        public System.DateTime CreationDate
        {
            get { return _CreationDate; }
            set
            {
                if (_CreationDate != value)
                {
                    _CreationDate = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>モデル同期を行うかどうかを示すフラグ(AD5433~35対応以降)</summary>
        public bool ModelSynchronization
        {
            get { return _ModelSynchronization; }
            set
            {
                if (_ModelSynchronization != value)
                {
                    _ModelSynchronization = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>同期処理番号(AD5433~35対応以降)</summary>
        public int SynchronizationOrder
        {
            get { return _SynchronizationOrder; }
            set
            {
                if (_SynchronizationOrder != value)
                {
                    _SynchronizationOrder = value;
                    IsDirty = true;
                }
            }
        }


        /// <summary>ターゲットルートフォルダ名</summary>
        public string TargetFolder
        {
            get { return _TargetFolder; }
            set
            {
                if (_TargetFolder != value)
                {
                    _TargetFolder = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>使用するRTWファイルのバージョン</summary>
        public System.Version RTWFileVersion
        {
            get { return _RTWFileVersion; }
            set
            {
                if (_RTWFileVersion != value)
                {
                    _RTWFileVersion = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ADX入力データバッファのサイズ</summary>
        public int ADXTHDataBufferSize
        {
            get { return _ADXTHDataBufferSize; }
            set
            {
                if (_ADXTHDataBufferSize != value)
                {
                    _ADXTHDataBufferSize = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>全モデルデータタイプをサポートするかどうかを示すフラグ</summary>
        public bool SupportAllModelDataType
        {
            get { return _SupportAllModelDataType; }
            set
            {
                if (_SupportAllModelDataType != value)
                {
                    _SupportAllModelDataType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>CADXシステム付属パネル定義ファイル</summary>
        public string CADXPanelDefFile
        {
            get { return _CADXPanelDefFile; }
            set
            {
                if (_CADXPanelDefFile != value)
                {
                    _CADXPanelDefFile = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>データ監視の実施件数上限</summary>
        public int UpperLimitMonitorDataCount
        {
            get { return _UpperLimitMonitorDataCount; }
            set
            {
                if (_UpperLimitMonitorDataCount != value)
                {
                    _UpperLimitMonitorDataCount = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>2D データ監視の実施件数上限(-1の場合は上限なし)</summary>
        public int UpperLimit2DMonitorDataCount
        {
            get { return _UpperLimit2DMonitorDataCount; }
            set
            {
                if(_UpperLimit2DMonitorDataCount != value)
                {
                    _UpperLimit2DMonitorDataCount = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>モデルパラメータの選択数上限(-1の場合は上限なし)</summary>
        public int UpperLimitModelParameterCount
        {
            get { return _UpperLimitModelParameterCount; }
            set
            {
                if (_UpperLimitModelParameterCount != value)
                {
                    _UpperLimitModelParameterCount = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ＩＯ設定利用フラグ</summary>
        public bool UseIOConfig
        {
            get { return _UseIOConfig; }
            set
            {
                if (_UseIOConfig != value)
                {
                    _UseIOConfig = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ＩＯ設定ファイルパス</summary>
        public string IOProjectFilePath
        {
            get { return _IOProjectFilePath; }
            set
            {
                if (_IOProjectFilePath != value)
                {
                    _IOProjectFilePath = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>同期パルス毎同期フラグ</summary>
        public bool SynchronousUpdate
        {
            get { return _SynchronousUpdate; }
            set
            {
                if (_SynchronousUpdate != value)
                {
                    _SynchronousUpdate = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>更新方法</summary>
        public UpdateType UpdateType
        {
            get { return _UpdateType; }
            set
            {
                if (_UpdateType != value)
                {
                    _UpdateType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>シグナル選択時のインデックス番号情報</summary>
        /// <remarks>モデル名はキーとなることに注意</remarks>
        public System.Collections.Generic.Dictionary<string, IndexBounds> SignalIndexBounds
        {
            get { return _SignalIndexBounds; }
            set
            {
                // Assigning the dictionary's own instance is ignored. Without this, Clear would
                // empty the source before the copy loop read it.
                if (!object.ReferenceEquals(_SignalIndexBounds, value))
                {
                    // The internal dictionary instance is kept and refilled from the value.
                    // IsDirty is set whenever a different instance is assigned, even if its
                    // contents are equal.
                    _SignalIndexBounds.Clear();

                    foreach (string key in value.Keys)
                    {
                        _SignalIndexBounds.Add(key, value[key]);
                    }
                    IsDirty = true;
                }
            }
        }

        /// <summary>モデルパラメータ選択時のインデックス番号情報</summary>
        /// <remarks>モデル名はキーとなることに注意</remarks>
        public System.Collections.Generic.Dictionary<string, IndexBounds> ParameterIndexBounds
        {
            get { return _ParameterIndexBounds; }
            set
            {
                // Same rule as SignalIndexBounds: assigning the own instance is ignored, otherwise
                // the instance is cleared and refilled, and IsDirty is set for any different
                // instance.
                if (!object.ReferenceEquals(_ParameterIndexBounds, value))
                {
                    _ParameterIndexBounds.Clear();

                    foreach (string key in value.Keys)
                    {
                        _ParameterIndexBounds.Add(key, value[key]);
                    }
                    IsDirty = true;
                }
            }
        }

        /// <summary>パラメータ反映処理方法</summary>
        public SynchronousMethod ParameterSynchronousMethod
        {
            get { return _ParameterSynchronousMethod; }
            set
            {
                if (_ParameterSynchronousMethod != value)
                {
                    _ParameterSynchronousMethod = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>モデル作成ソースの種類</summary>
        public SourceType ModelSourceType
        {
            get { return _ModelSourceType; }
            set
            {
                if (_ModelSourceType != value)
                {
                    _ModelSourceType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ＩＯ入出力ソースディレクトリ</summary>
        public string ModelSourceDirPath
        {
            get { return _ModelSourceDirPath; }
            set
            {
                if (_ModelSourceDirPath != value)
                {
                    _ModelSourceDirPath = value;
                    IsDirty = true;
                }
            }
        }


        /// <summary>ソースファイルのIDを半角ASCIIに変換するかどうかを表すフラグ</summary>
        public bool IsConvertedSourceID
        {
            get { return _IsConvertedSourceID; }
            set
            {
                if (_IsConvertedSourceID != value)
                {
                    _IsConvertedSourceID = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>ＩＯプロジェクトパス</summary>
        public string IOProjectPath
        {
            get
            {
                // An empty path gives an empty result without touching Path.
                if (string.IsNullOrEmpty(_IOProjectFilePath)) return string.Empty;

                try
                {
                    // Returns the directory part, for example "dir\proj.cfg" gives "dir". Any
                    // exception from Path is swallowed, and the property then returns the empty
                    // string below.
                    return Path.GetDirectoryName(_IOProjectFilePath);
                }
                catch (Exception)
                {
                }

                return string.Empty;
            }
        }

        /// <summary>ＩＯプロジェクトファイル名</summary>
        public string IOProjectFile
        {
            get
            {
                // Returns the file part of the same path, for example "dir\proj.cfg" gives
                // "proj.cfg", or the empty string when the path is empty or Path throws.
                if (string.IsNullOrEmpty(_IOProjectFilePath)) return string.Empty;

                try
                {
                    return Path.GetFileName(_IOProjectFilePath);
                }
                catch (Exception)
                {
                }

                return string.Empty;

            }
        }

        #endregion

        //
        // メソッド
        //

        /// <summary>Moduleidを取得する。</summary>
        public string ModuleID
        {
            // ModuleID is just Name. InitProperty and UpdateProperty set Name from the comm info's
            // ModuleID, so the two stay in step.
            get { return this.Name; }
        }

        /// <summary>
        /// Load fills this value and then copies it into TargetFolder. Save sets it to TargetFolder
        /// after writing. Unlike the public setters, it never sets IsDirty.
        /// </summary>
        protected string OldTargetFolder
        {
            set { _OldTargetFolder = value; }
            get { return _OldTargetFolder; }
        }

        protected bool NewModule
        {
            set { _NewModule = value; }
            get { return _NewModule; }
        }

        protected bool DeleteModule
        {
            set { _DeleteModule = value; }
            get { return _DeleteModule; }
        }

        /// <summary>定義ファイルから定義を読み込む</summary>
        /// <param name="file">読み込むファイル</param>
        /// <returns>読み込みに成功したかどうか</returns>
        public override bool Load(BEBFile file)
        {
            // state[0] holds the identifier, and fields 1 to 7 are read without a length check.
            // Every later field is read only when state.Length shows it is present, so a short
            // line from an older file keeps the defaults for the missing fields.
            string[] state = this.ReadLine(file, K_FILEID_SYSTEMINFO, 7, false);

            // システム情報行
            this.Name = state[1];
            // Convert.ToInt32 throws FormatException for non-numeric text, which aborts the whole
            // load.
            this.ModelIndex = System.Convert.ToInt32(state[2]);
            this.Label = state[3];
            this.DeviceNumber = System.Convert.ToInt32(state[4]);
            this.IPAddress = state[5];
            // Enum.ToObject accepts any integer, including one that matches no defined
            // FrontendType member.
            this.FrontendType = (FrontendType)System.Enum.ToObject(typeof(FrontendType), System.Convert.ToInt32(state[6]));
            this.ModelExecutableFile = state[7];


            // Fields 8 to 11 are read together and only when all four are present. For example, a
            // line of length 11 skips all four and keeps the defaults.
            if (state.Length > 11)
            {
                this.ComputerName = state[8];
                this.IsADXSystem = (System.Convert.ToInt32(state[9]) == 1);
                this.ADXSystemType = (ADXSystemType)System.Enum.ToObject(typeof(ADXSystemType), System.Convert.ToInt32(state[10]));
                // When Configuration does not support CADX, a stored CADX type becomes Packer. The
                // type setter then sets the Packer default file, which is overwritten again at the
                // assignment below.
                if (!Configuration.SupportCADX && this._ADXSystemType == ADXSystemType.CADX)
                {
                    this.ADXSystemType = ADXSystemType.Packer;
                }

                string orginalADXPanelDefFile = state[11];
                string adjustADXPanelDefFile;
                // For Packer and FFT types, an outdated panel file name is replaced, and an empty
                // name is filled in for any type. When that happens, field 24 is blanked, so
                // CADXPanelDefFile is later read as empty. For example, Packer with "old.txt"
                // gives "AD5431-01PanelDef.txt" and adjust becomes true.
                bool adjust = AdjustADXPanelDefFile(this._ADXSystemType, orginalADXPanelDefFile, out adjustADXPanelDefFile);
                // ver. 0.01へのバージョンアップに伴うパネル定義ファイルの互換性修正
                if (adjust)
                {
                    if (state.Length > 24)
                    {
                        state[24] = string.Empty;
                    }
                }
                // This assignment comes after the ADXSystemType assignment, so the type setter's
                // default does not overwrite the adjusted file name.
                this.ADXPanelDefFile = adjustADXPanelDefFile;
            }

            if (state.Length > 12)
            {
                // If field 12 is missing, the default buffer size of 100000 stays. That value also
                // serves as the ADX buffer fallback further down.
                this.THDataBufferSize = System.Convert.ToInt32(state[12]);
            }

            // Length above 17 guarantees indexes 13 to 17: four checksum values followed by the
            // creation date, stored as an OLE Automation date number. This matches Save's
            // ToOADate.
            if (state.Length > 17)
            {
                double[] checksum = new double[4];
                checksum[0] = System.Convert.ToDouble(state[13]);
                checksum[1] = System.Convert.ToDouble(state[14]);
                checksum[2] = System.Convert.ToDouble(state[15]);
                checksum[3] = System.Convert.ToDouble(state[16]);
                Checksum = checksum;

                this.CreationDate = System.DateTime.FromOADate(System.Convert.ToDouble(state[17]));
            }

            // ver. 0.06で追加した情報
            if (this._FrontendType == FrontendType.Dsp)
            {
                // A Dsp frontend always synchronizes with order -1, whatever fields 18 and 19
                // hold.
                this.ModelSynchronization = true;
                this.SynchronizationOrder = -1;
            }
            else
            {
                this.ModelSynchronization = false;
                this.SynchronizationOrder = -1;
                // Fields 18 and 19 count only for non-ADX systems or for the AD5433_35 and AD5436
                // types. For example, an ADX Packer system stays at false and -1 even if the file
                // stores 1.
                if (IsModelSyncronizationSupport(this._IsADXSystem, this._ADXSystemType))
                {
                    if (state.Length > 19)
                    {
                        this.ModelSynchronization = (System.Convert.ToInt32(state[18]) == 1);
                        this.SynchronizationOrder = System.Convert.ToInt32(state[19]);
                    }
                }
            }

            // ver.0.07で追加した情報
            if (state.Length > 20)
            {
                // Field 20 is the target folder written by Save. If field 20 is missing and the
                // RTLinux ADX case does not apply, OldTargetFolder keeps its current value, which
                // is empty on a new instance.
                this.OldTargetFolder = state[20];
            }
            else if (this._FrontendType == FrontendType.RTLinux && this._IsADXSystem) // ver0.07でADX対応を導入した。
            {
                this.OldTargetFolder = K_OLDTARGETFOLDER;
            }
            // TargetFolder always starts equal to the old folder after a load, so the two only
            // differ after a later change.
            this.TargetFolder = this._OldTargetFolder;

            // ADX2対応で追加した情報
            // ただし、AMSEN対応で1000以下はバージョンのみ、とする
            if (state.Length > 21)
            {
                // Field 21 can mean three things. Empty text gives version 0.0. A number above
                // 1000 is read as an ADX buffer size, for example "1024". Any other text is parsed
                // as an RTW file version.
                if (string.IsNullOrEmpty(state[21]))
                {
                    this.RTWFileVersion = CommonUtil.GetRTWFileVersion(K_RTWFILEVER_0_0);
                }
                else if (CommonUtil.IsNumeric(state[21]) && System.Convert.ToDouble(state[21]) > 1000.0)
                {
                    this.ADXTHDataBufferSize = System.Convert.ToInt32(state[21]);
                }
                else
                {
                    string ver = CommonUtil.ExtractRTWFileVersion(state[21]);
                    this.RTWFileVersion = CommonUtil.GetRTWFileVersion(ver);
                }
            }

            // ADX2対応で追加
            if (state.Length > 22)
            {
                // When field 22 is missing, the ADX buffer size falls back to THDataBufferSize,
                // either the value read from field 12 or the default.
                this.ADXTHDataBufferSize = System.Convert.ToInt32(state[22]);
            }
            else
            {
                this.ADXTHDataBufferSize = this._THDataBufferSize;
            }

            // ver.0.15 で追加
            if (state.Length > 23)
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                // FormatException on other text, such as "1".
                this.SupportAllModelDataType = System.Convert.ToBoolean(state[23]);
            }

            // ver.0.18で追加
            if (state.Length > 24)
            {
                this.CADXPanelDefFile = state[24];
            }

            // ver.0.21で追加
            if (state.Length > 25)
            {
                this.UpperLimitMonitorDataCount = System.Convert.ToInt32(state[25]);
            }

            // ver.0.21で追加 2D
            if (state.Length > 26)
            {
                this.UpperLimit2DMonitorDataCount = System.Convert.ToInt32(state[26]);
            }

            // ver.0.23で追加
            if (state.Length > 27)
            {
                this.UpperLimitModelParameterCount = System.Convert.ToInt32(state[27]);
            }

            // Paths are stored relative to the solution path and are made absolute here. Save does
            // the reverse with GetRelativeFilePath.
            string solutionPath = Configuration.SolutionPath;

            // ver.1.01で追加
            if (state.Length > 31)
            {
                // Fields 28 to 31 are read only as a group, when the line has all four. A line of
                // length 30 reads none of them.
                this.UseIOConfig = System.Convert.ToBoolean(state[28]);
                this.IOProjectFilePath = CommonUtil.GetAbsoluteFilePath(solutionPath, state[29]);
                this.SynchronousUpdate = System.Convert.ToBoolean(state[30]);
                this.UpdateType = (UpdateType)System.Enum.ToObject(typeof(UpdateType), System.Convert.ToInt32(state[31]));
            }

            // ver.1.00Aで追加
            if (state.Length > 33)
            {
                // シグナル／モデルパラメータ選択時のインデックス番号情報
                this.SignalIndexBounds = GetIndexBounds(state[32]);
                // Both bound lists need the line to reach field 33. The text format is described
                // at GetIndexBounds.
                this.ParameterIndexBounds = GetIndexBounds(state[33]);
            }

            // ver.1.07で追加
            if (state.Length > 34)
            {
                // Any integer is accepted, as with the other enum fields.
                this.ParameterSynchronousMethod = (SynchronousMethod)System.Enum.ToObject(typeof(SynchronousMethod), System.Convert.ToInt32(state[34]));
            }

            // Version 1 files have no Source line, so they default to HeaderFile.
            this.ModelSourceType = SourceType.HeaderFile;
            // Newer files have a Source line, followed by either the "End" line or an
            // IsConvertedSourceID line and then the end line.
            if (file.FileVersion > 1)
            {
                // ソースファイル情報行
                state = this.ReadLine(file, K_FILEID_SOURCE, 2, false);
                this.ModelSourceType = (SourceType)System.Enum.ToObject(typeof(SourceType), System.Convert.ToInt32(state[1]));
                this.ModelSourceDirPath = CommonUtil.GetAbsoluteFilePath(solutionPath, state[2]);

                // 識別される情報がID変換しかないので仕方なくBEBファイルの最終行まで読み込んで
                // 識別される情報をチェックする
                string bebLine = string.Empty;
                // A file that ends directly after the Source line is rejected as invalid.
                if (!file.ReadLine(ref bebLine))
                {
                    throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
                }

                // "End"と一致する場合にはID変換を行わなかった.
                if (bebLine != "End")
                {
                    state = bebLine.Split(new char[] { ',' });
                    // An IsConvertedSourceID line needs at least an identifier and a value, so a
                    // line without a comma is rejected.
                    if (state.Length < 2)
                    {
                        throw new InvalidFileException(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
                    }

                    // 理不尽でありながらも識別子が有ることを確認する
                    if (state[0] != K_FILEID_ISCONVERTEDSOURCEID)
                    {
                        throw new InvalidFileException(string.Format(Properties.Resources.Exception_UnknownIdentifier, state[0]), file.FilePath);
                    }

                    this.IsConvertedSourceID = System.Convert.ToBoolean(state[1]);
                }
                else
                {
                    // The "End" line has already been consumed here, so the method returns before
                    // ReadEndLine, which would otherwise read past it. IsConvertedSourceID keeps
                    // its current value, which is true on a new instance.
                    return true;
                }
            }

            // For version 1 files, the end line follows the SystemInfo line directly. For newer
            // files, it follows the IsConvertedSourceID line.
            this.ReadEndLine(file);

            return true;
        }

        /// <summary>定義ファイルに定義を保存する</summary>
        /// <param name="file">保存するファイル</param>
        public override void Save(BEBFile file)
        {
            // A null file writes nothing and raises nothing.
            if (file == null) return;

            try
            {
                // Each AppendValue below must keep its position: identifier 0, Name 1, ModelIndex
                // 2, and so on up to 34. Load reads by index, so a new field has to be appended at
                // the end, together with a matching length check in Load.
                System.Text.StringBuilder stb = new System.Text.StringBuilder(K_FILEID_SYSTEMINFO);
                this.AppendValue(stb, this.Name);
                this.AppendValue(stb, this.ModelIndex);
                this.AppendValue(stb, this._Label);
                this.AppendValue(stb, this._DeviceNumber);
                this.AppendValue(stb, this._IPAddress);
                this.AppendValue(stb, System.Convert.ToInt32(this._FrontendType));
                this.AppendValue(stb, this._ModelExecutableFile);
                this.AppendValue(stb, this._ComputerName);
                // The flag is written as 1 or 0, because Load tests field 9 with == 1.
                if (this._IsADXSystem)
                {
                    this.AppendValue(stb, 1);
                }
                else
                {
                    this.AppendValue(stb, 0);
                }
                this.AppendValue(stb, System.Convert.ToInt32(this._ADXSystemType));
                this.AppendValue(stb, this._ADXPanelDefFile);
                this.AppendValue(stb, this._THDataBufferSize);

                // The four checksum values fill fields 13 to 16, and the creation date follows as
                // field 17.
                foreach (double sum in this._Checksum)
                {
                    this.AppendValue(stb, sum);
                }
                this.AppendValue(stb, this._CreationDate.ToOADate());

                // ver. 0.06で追加した情報
                if (this._ModelSynchronization)
                {
                    // Fields 18 and 19 are written even for Dsp frontends, although Load ignores
                    // them in that case.
                    this.AppendValue(stb, 1);
                }
                else
                {
                    this.AppendValue(stb, 0);
                }
                this.AppendValue(stb, this._SynchronizationOrder);

                // ver.0.07で追加した情報
                this.AppendValue(stb, this._TargetFolder);

                //2.5以降で旧モジュールは、ターゲットフォルダの情報を _OldTargetFolder に持つのでこれを使用する
                if (this._OldTargetFolder != this._TargetFolder)
                {
                    // Field 20 already holds TargetFolder, so the old folder is aligned in memory
                    // to what a reload would give. This setter does not raise IsDirty.
                    this.OldTargetFolder = this._TargetFolder;
                }

                // ADX2対応で追加した情報
                string buff = string.Empty;
                // Version 0.0 is written as empty text, which Load maps back to 0.0. A version's
                // text, such as "2.5", is never numeric above 1000, so Load takes the version
                // branch when reading it back.
                if (this._RTWFileVersion > CommonUtil.GetRTWFileVersion(K_RTWFILEVER_0_0))
                {
                    buff = this._RTWFileVersion.ToString();
                }
                this.AppendValue(stb, buff);

                // Field 22 is always written, so a reload never needs the THDataBufferSize
                // fallback.
                this.AppendValue(stb, this._ADXTHDataBufferSize);

                this.AppendValue(stb, this._SupportAllModelDataType);

                // ver.0.18で追加
                this.AppendValue(stb, this._CADXPanelDefFile);

                // ver.0.21で追加
                this.AppendValue(stb, this._UpperLimitMonitorDataCount);
                // Fields 25 and 26 hold the two monitor limits. -1 means no limit.
                this.AppendValue(stb, this._UpperLimit2DMonitorDataCount);

                // ver.0.23で追加
                this.AppendValue(stb, this._UpperLimitModelParameterCount);

                string solutionPath = Configuration.SolutionPath;
                // ver.1.01で追加
                this.AppendValue(stb, this._UseIOConfig);
                // The IO project path is stored relative to the solution path as field 29.
                string ioconfigPath = CommonUtil.GetRelativeFilePath(solutionPath, this._IOProjectFilePath);
                this.AppendValue(stb, ioconfigPath);
                this.AppendValue(stb, this._SynchronousUpdate);
                this.AppendValue(stb, System.Convert.ToInt32(this._UpdateType));

                // ver.1.00Aで追加
                // シグナル／モデルパラメータ選択時のインデックス番号情報
                this.AppendValue(stb, this.GetIndexBoundsText(this._SignalIndexBounds));
                // Fields 32 and 33 hold the index bounds as text, with empty text for an empty
                // dictionary.
                this.AppendValue(stb, this.GetIndexBoundsText(this._ParameterIndexBounds));

                // ver.1.07で追加
                this.AppendValue(stb, System.Convert.ToInt32(this._ParameterSynchronousMethod));

                // The line always carries fields 0 to 34, so a file saved here passes every length
                // check in Load.
                file.WriteLine(stb.ToString());

                // The two extra lines are written only for FileVersion above 1, which mirrors
                // Load.
                if (file.FileVersion > 1)
                {
                    // ソース情報行
                    stb.Clear();
                    this.AppendValue(stb, K_FILEID_SOURCE);
                    this.AppendValue(stb, System.Convert.ToInt32(this._ModelSourceType));

                    string relativeDirPath = CommonUtil.GetRelativeFilePath(solutionPath, this._ModelSourceDirPath);
                    this.AppendValue(stb, relativeDirPath);
                    file.WriteLine(stb.ToString());

                    // ver.1.0xの途中以降で追加(半角ASCII化の有無)
                    stb.Clear();
                    this.AppendValue(stb, K_FILEID_ISCONVERTEDSOURCEID);
                    this.AppendValue(stb, this._IsConvertedSourceID);
                    file.WriteLine(stb.ToString());
                }
            }
            catch (Exception)
            {
                // Any exception is rethrown unchanged, so the caller sees the original failure.
                throw;
            }
        }

        /// <summary>他のオブジェクトの内容を複写する</summary>
        /// <param name="definition">複写元のオブジェクト</param>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null) return;

            // Copying from itself returns early.
            SystemDefinition src = definition as SystemDefinition;
            // If the source is not a SystemDefinition, src is null and nothing is copied.
            if (src == null || object.ReferenceEquals(src, this)) return;

            // Base fields are copied before this class's settings.
            base.CopyFrom(definition);

            this.Label = src.Label;
            this.DeviceNumber = src.DeviceNumber;
            this.FrontendType = src.FrontendType;
            this.IPAddress = src.IPAddress;
            this.ModelExecutableFile = src.ModelExecutableFile;
            this.THDataBufferSize = src.THDataBufferSize;
            this.ADXTHDataBufferSize = src.ADXTHDataBufferSize;
            this.ComputerName = src.ComputerName;
            this.IsADXSystem = src.IsADXSystem;
            // The type is set before the panel file, because the type setter may reset the file.
            // Copying src's file afterwards restores its exact value.
            this.ADXSystemType = src.ADXSystemType;
            this.ADXPanelDefFile = src.ADXPanelDefFile;
            // The Checksum setter copies the values into this instance's own array, so the two
            // definitions do not share it.
            this.Checksum = src.Checksum;
            this.CreationDate = src.CreationDate;

            // These three use the protected properties, so they do not set IsDirty.
            this.NewModule = src.NewModule;
            this.DeleteModule = src.DeleteModule;
            this.OldTargetFolder = src.OldTargetFolder;
            this.TargetFolder = src.TargetFolder;
            this.RTWFileVersion = src.RTWFileVersion;
            this.SupportAllModelDataType = src.SupportAllModelDataType;
            this.CADXPanelDefFile = src.CADXPanelDefFile;
            this.UpperLimitMonitorDataCount = src.UpperLimitMonitorDataCount;
            this.UpperLimit2DMonitorDataCount = src.UpperLimit2DMonitorDataCount;
            this.UpperLimitModelParameterCount = src.UpperLimitModelParameterCount;

            this.ModelSourceDirPath = src.ModelSourceDirPath;
            this.ModelSourceType = src.ModelSourceType;
            this.IsConvertedSourceID = src.IsConvertedSourceID;

            this.UseIOConfig = src.UseIOConfig;
            this.IOProjectFilePath = src.IOProjectFilePath;
            this.SynchronousUpdate = src.SynchronousUpdate;
            this.UpdateType = src.UpdateType;
            // Each bound dictionary is refilled entry by entry into this instance's own dictionary
            // rather than shared with src.
            this.SignalIndexBounds = src.SignalIndexBounds;
            this.ParameterIndexBounds = src.ParameterIndexBounds;
            this.ParameterSynchronousMethod = src.ParameterSynchronousMethod;

            this.ModelSynchronization = src.ModelSynchronization;
            this.SynchronizationOrder = src.SynchronizationOrder;
        }

        /// <summary>識別キーを取得する</summary>
        /// <param name="modelIndex">モデル名のモデルインデックス</param>
        /// <returns>識別キー</returns>
        public static string GetKey(int modelIndex)
        {
            // The prefix is added to the index, for example 5 gives "Model_5".
            return K_MODELNAME_PREFIX + modelIndex.ToString();
        }

        /// <summary>システム定義管理初期化情報を指定して定義を初期化する</summary>
        /// <param name="aDXPRTSCommInfo">システム定義管理初期化情報</param>
        public void InitProperty(ADXPRTSCommInfo aDXPRTSCommInfo)
        {
            // base.Name skips the uniqueness check and the name-space Remove and Add done by this
            // class's Name setter.
            base.Name = aDXPRTSCommInfo.ModuleID;
            ModelIndex = aDXPRTSCommInfo.DriverIndex;
            // Key depends on ModelIndex, so this line must come after the ModelIndex assignment.
            // For example, DriverIndex 2 gives the label "Model_2".
            Label = Key;
            FrontendType = FrontendType.RTLinux;
            IPAddress = aDXPRTSCommInfo.IPAddressString;
            // Only the file name of the module path is kept. Its directory becomes
            // ModelSourceDirPath below.
            ModelExecutableFile = System.IO.Path.GetFileName(aDXPRTSCommInfo.RealTimeModulePath);
            THDataBufferSize = 100000;
            IsADXSystem = aDXPRTSCommInfo.IsADXSystem;
            CreationDate = System.IO.File.GetLastWriteTime(CommonUtil.GetModelExecutableFilePath(aDXPRTSCommInfo));
            // The folder name is built from "Target_" and the index, for example "Target_2", and
            // then passed through GetAvailableFolderName. TargetFolder is then made equal to it.
            OldTargetFolder = CommonUtil.GetAvailableFolderName(K_TARGETFOLDER_PREFIX + ModelIndex.ToString());
            TargetFolder = this._OldTargetFolder;
            ModelSourceDirPath = System.IO.Path.GetDirectoryName(aDXPRTSCommInfo.RealTimeModulePath);
            ModelSourceType = SourceType.InfoFile;
            IsConvertedSourceID = true;
            UseIOConfig = aDXPRTSCommInfo.IOConfigEnable;
            IOProjectFilePath = aDXPRTSCommInfo.AvailableIOConfigPath;
            SynchronousUpdate=true;
            UpdateType = UpdateType.ModelOnly;
            ModelSynchronization = false;
            SynchronizationOrder = -1;
        }

        /// <summary>システム定義管理初期化情報を指定して定義を更新する</summary>
        /// <param name="aDXPRTSCommInfo">システム定義管理初期化情報</param>
        public void UpdateProperty(ADXPRTSCommInfo aDXPRTSCommInfo)
        {
            // Only the values taken from the comm info are refreshed. Label, FrontendType, the
            // target folders, buffer sizes and synchronization settings keep their current values,
            // even when ModelIndex and therefore Key change.
            base.Name = aDXPRTSCommInfo.ModuleID;
            ModelIndex = aDXPRTSCommInfo.DriverIndex;
            IPAddress = aDXPRTSCommInfo.IPAddressString;
            ModelExecutableFile = System.IO.Path.GetFileName(aDXPRTSCommInfo.RealTimeModulePath);
            IsADXSystem = aDXPRTSCommInfo.IsADXSystem;
            CreationDate = System.IO.File.GetLastWriteTime(CommonUtil.GetModelExecutableFilePath(aDXPRTSCommInfo));
            ModelSourceDirPath = System.IO.Path.GetDirectoryName(aDXPRTSCommInfo.RealTimeModulePath);
            UseIOConfig = aDXPRTSCommInfo.IOConfigEnable;
            IOProjectFilePath = aDXPRTSCommInfo.AvailableIOConfigPath;
        }

        /// <summary>ADXシステムで用いるパネル定義ファイルを取得する</summary>
        protected string GetADXPanelDefFile(ADXSystemType aDXSystemType)
        {
            // An unlisted type returns empty text. The ADXSystemType setter then stores an empty
            // panel file name.
            switch (aDXSystemType)
            {
                case ADXSystemType.Packer: return K_ADXPANELDEF_PACKER;
                case ADXSystemType.FFT: return K_ADXPANELDEF_FFT;
                case ADXSystemType.AD4820: return K_ADXPANELDEF_AD4820;
                case ADXSystemType.AD5433_35: return K_ADXPANELDEF_AD5433_35;
                case ADXSystemType.AD5450: return K_ADXPANELDEF_AD5450;
                case ADXSystemType.CADX: return K_ADXPANELDEF_CADX;
                case ADXSystemType.AD5436: return K_ADXPANELDEF_AD5436;
                default: return string.Empty;
            }
        }

        /// <summary>ADXシステムで用いるパネル定義ファイルを調整する</summary>
        protected bool AdjustADXPanelDefFile(ADXSystemType aDXSystemType, string source, out string destination)
        {
            bool value = false;

            // The result starts as the source, and the return value reports whether it was
            // changed.
            destination = source;

            // ver. 0.01へのバージョンアップに伴うパネル定義ファイルの互換性修正
            switch (aDXSystemType)
            {
                // Only Packer and FFT force their default name, replacing any other stored name.
                // For example, FFT with "x.txt" gives "AD5432-02PanelDef.txt" and returns true.
                case ADXSystemType.Packer:
                    if (destination != K_ADXPANELDEF_PACKER)
                    {
                        destination = K_ADXPANELDEF_PACKER;
                        value = true;
                    }
                    break;
                case ADXSystemType.FFT:
                    if (destination != K_ADXPANELDEF_FFT)
                    {
                        destination = K_ADXPANELDEF_FFT;
                        value = true;
                    }
                    break;
                case ADXSystemType.AD4820:
                case ADXSystemType.AD5433_35:
                case ADXSystemType.AD5450:
                case ADXSystemType.CADX:
                case ADXSystemType.AD5436:
                    // ADXSystemType_FFTおよびADXSystemType_Packerのパネル定義名が古いので、
                    // ADXSystemType_FFTおよびADXSystemType_Packerについてのみ、これを置き換える。
                    break;
                default:
                    break;
            }
            // An empty name that is still empty after the switch is filled with the CADX default
            // for CADX and the Packer default for every other type. For example, AD5450 with ""
            // gives "AD5431-01PanelDef.txt".
            if (string.IsNullOrEmpty(destination))
            {
                destination = (aDXSystemType == ADXSystemType.CADX) ? K_ADXPANELDEF_CADX : K_ADXPANELDEF_PACKER;
                value = true;
            }

            return value;
        }

        /// <summary>モデル同期が使用できるかを判定する</summary>
        protected bool IsModelSyncronizationSupport(bool isADXSystem, ADXSystemType aDXSystemType)
        {
            // Any non-ADX system supports synchronization. Among ADX systems, only AD5433_35 and
            // AD5436 do.
            if (!isADXSystem) return true;

            // ADX旧機種はモデル同期を使用することができない。

            if (aDXSystemType == ADXSystemType.AD5433_35) return true;
            if (aDXSystemType == ADXSystemType.AD5436) return true;

            return false;
        }

        /// <summary>インデックス番号境界情報を取得する</summary>
        protected System.Collections.Generic.Dictionary<string, IndexBounds> GetIndexBounds(string indexBoundsText)
        {
            System.Collections.Generic.Dictionary<string, IndexBounds> value = new System.Collections.Generic.Dictionary<string, IndexBounds>();

            // For example, "ModelA/0/123//ModelB/0/1024" first splits at "//" into two pieces.
            // Each piece then splits at "/" into key, lower and upper, giving ModelA with bounds 0
            // to 123.
            string[] array1 = indexBoundsText.Split(new string[] { K_INDEXBOUNDSEPARATOR_SOURCE }, StringSplitOptions.None);
            foreach (string valueA in array1)
            {
                string[] array2 = valueA.Split(new string[] { K_INDEXBOUNDSEPARATOR_VALUE }, StringSplitOptions.None);
                // A piece with fewer than three parts is skipped, so empty text gives an empty
                // dictionary. Parts beyond the third are ignored. A repeated key makes
                // Dictionary.Add throw ArgumentException, and non-integer bounds throw
                // FormatException.
                if (array2.Length > 2)
                {
                    string key = array2[0];
                    int lower = System.Convert.ToInt32(array2[1]);
                    int upper = System.Convert.ToInt32(array2[2]);
                    value.Add(key, new IndexBounds(lower, upper));
                }
            }

            return value;
        }
        /// <summary>インデックス番号境界情報を文字列に変換する</summary>
        protected string GetIndexBoundsText(System.Collections.Generic.Dictionary<string, IndexBounds> indexBounds)
        {
            // Null and empty dictionaries both give empty text, which GetIndexBounds reads back as
            // an empty dictionary.
            if (indexBounds == null) return string.Empty;
            if (indexBounds.Count < 1) return string.Empty;

            // (例) ModelA/0/123//ModelB/0/1024
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            foreach (System.Collections.Generic.KeyValuePair<string, IndexBounds> value in indexBounds)
            {
                // The "//" separator goes only between entries, which produces the format parsed
                // by GetIndexBounds. Entries appear in the dictionary's enumeration order.
                if (stb.Length > 0)
                {
                    stb.Append(K_INDEXBOUNDSEPARATOR_SOURCE);
                }
                stb.Append(value.Key);
                stb.Append(K_INDEXBOUNDSEPARATOR_VALUE);
                stb.Append(value.Value.Lower);
                stb.Append(K_INDEXBOUNDSEPARATOR_VALUE);
                stb.Append(value.Value.Upper);
            }

            return stb.ToString();
        }
    }
}

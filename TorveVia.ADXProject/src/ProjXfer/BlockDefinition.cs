/*
 * Holds one block record: its internal ID, its name, its type, and the model index and subsystem
 * ID derived from the internal ID. Load parses a BlockInfo line followed by an End line, and it
 * assigns the ID first because ModelIndex and SubsystemIDInSource are computed from it. Save
 * writes the three stored fields back as one comma-separated line with the name in quotes. Each
 * setter marks the object dirty only when the value actually changes, and the name is kept in the
 * base Name, so it shares the base class's dirty tracking.
 */
using System;
using System.Text;

using TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// ブロック(ADX固有のブロック)情報です。
    /// </summary>
    /// <remarks>
    /// blockinfo.txtに相当するクラス。
    /// </remarks>
    internal class BlockDefinition : Definition, IDisposable
    {
        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private BlockDefinition()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BlockDefinition(BlockDefManager owner)
            : base()
        {
            // The manager reference is used only by Owner and is cleared by Dispose(true).
            _BlockDefManager = owner;
        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Disposeメソッドの実装です。
        /// </summary>
        /// <param name="disposing">
        /// trueなら、明示的なDisposeメソッドの呼び出し、
        /// falseなら、GC.Finalizerからの呼び出し
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Dispose可能なマネージドリソースを開放する
                    _BlockDefManager = null;
                }
                disposedValue = true;
            }
        }

        #endregion

        #region protected property

        /// <summary>
        /// ブロックの管理者を取得する
        /// </summary>
        public BlockDefManager Owner
        {
            get { return _BlockDefManager; }
        }

        #endregion

        #region public property

        /// <summary>
        /// キーを取得する
        /// </summary>
        public override string Key
        {
            get { return _IDInSource; }
        }

        /// <summary>
        /// ブロックのデータベース内部におけるID
        /// </summary>
        public string IDInSource
        {
            get { return _IDInSource; }
            set
            {
                // Assigning the same value again leaves IsDirty untouched, so reloading identical
                // data does not mark the block as changed.
                if (_IDInSource != value)
                {
                    _IDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// ブロック名称
        /// </summary>
        public string BlockName
        {
            // BlockName has no field of its own; it forwards to the base Name, whose setter raises
            // the dirty flag.
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// ブロックタイプ
        /// </summary>
        public string BlockType
        {
            get { return _BlockType; }
            set
            {
                if (_BlockType != value)
                {
                    _BlockType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// 所属するブロックのデータベース内部におけるID
        /// </summary>
        public string SubsystemIDInSource
        {
            get { return _SubsystemIDInSource; }
            set
            {
                if (_SubsystemIDInSource != value)
                {
                    _SubsystemIDInSource = value;
                    IsDirty = true;
                }
            }
        }

        #endregion

        #region public override function

        /// <summary>
        /// ファイルから取得したデータを初期化する。
        /// </summary>
        /// <param name="file">読み込み対象のファイル</param>
        /// <returns>成否</returns>
        public override bool Load(BEBFile file)
        {
            // At least four fields (three commas) are required, with BlockInfo as the first, or
            // ReadLine throws InvalidFileException; doubleQuotationCare is true, so the line goes
            // through CommonUtil.SplitCommaLine rather than a plain comma split.
            string[] items = ReadLine(file, K_FILEID_BLOCKINFO, 3, true);
            // 内部ID
            this.IDInSource = items[1];
            // ブロック名
            this.BlockName = items[2];
            // ブロック種別(現在は利用ナシ)
            this.BlockType = items[3];

            // Derived only after IDInSource is set: for an ID such as "m2.5.7", ModelIndex becomes
            // 2 and SubsystemIDInSource becomes "m2.5".
            this.ModelIndex = GetModelIndex(this._IDInSource);
            this.SubsystemIDInSource = GetSubsystemIDInSource(this._IDInSource);

            // ファイルの末尾
            ReadEndLine(file);

            // Load only ever returns true; malformed input surfaces as InvalidFileException from
            // ReadLine or ReadEndLine instead.
            return true;
        }

        /// <summary>
        /// ブロック情報をファイルに書き出す。
        /// </summary>
        /// <param name="file">書き込み対象のファイル</param>
        public override void Save(BEBFile file)
        {
            // Write failures are passed on to the caller.
            if (file == null) { return; }

            try
            {
                // The builder starts with the file ID, so AppendValue puts a comma before each
                // field; ID m2.5.7, name A and type T give BlockInfo,m2.5.7,"A",T.
                StringBuilder builder = new StringBuilder(K_FILEID_BLOCKINFO);

                // 内部ID
                AppendValue(builder, this._IDInSource);
                // ブロック名
                AppendValue(builder, "\"" + this.BlockName + "\"");
                // ブロック種別(現在は利用ナシ)
                AppendValue(builder, this._BlockType);

                file.WriteLine(builder.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 指定した定義情報からコピーを行う
        /// </summary>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null) { return; }

            // A definition of another type turns bd into null and is not copied.
            BlockDefinition bd = definition as BlockDefinition;
            // Copying onto itself does nothing.
            if (bd == null || bd == this) { return; }

            // 基本情報
            base.CopyFrom(definition);

            // The derived values are copied from bd rather than recomputed from IDInSource, and
            // ModelIndex has already arrived through base.CopyFrom; the owning manager is not
            // copied.
            this.IDInSource = bd.IDInSource;
            this.BlockName = bd.BlockName;
            this.BlockType = bd.BlockType;
            this.SubsystemIDInSource = bd.SubsystemIDInSource;
        }

        #endregion

        #region protected function

        /// <summary>
        /// モデルIDを求める
        /// </summary>
        protected int GetModelIndex(string iDInSource)
        {
            // 識別子から最初の要素のモデルインデックスを求める
            string[] splits = iDInSource.Split(K_ID_DELIMITER.ToCharArray());
            // Takes the segment before the first dot, drops its first character and parses the
            // rest, so "m12.3" gives 12. A non-numeric remainder makes Convert.ToInt32 throw
            // FormatException, and an empty ID makes Substring throw ArgumentOutOfRangeException.
            if (splits.Length > 0) { return Convert.ToInt32(splits[0].Substring(1)); }
            return -1;
        }

        /// <summary>
        /// サブシステムの内部IDを取得する
        /// </summary>
        protected string GetSubsystemIDInSource(string iDInSource)
        {
            // 識別子からモデルインデックス+サブシステムインデックスを求める
            string[] splits = iDInSource.Split(K_ID_DELIMITER.ToCharArray());
            // Keeps the first two dot-separated segments joined by a dot; an ID with no dot, such
            // as "m2", yields an empty string.
            if (splits.Length > 1)
            {
                return (splits[0] + "." + splits[1]);
            }
            return string.Empty;
        }

        #endregion

        #region private property

        /// <summary>
        /// First field of every BlockInfo line; Load rejects a line that starts with anything else.
        /// </summary>
        private const string K_FILEID_BLOCKINFO = "BlockInfo";
        private const string K_ID_DELIMITER = ".";

        private BlockDefManager _BlockDefManager;

        /// <summary>
        /// The fields start as empty strings, so a block saved before any Load writes empty fields.
        /// </summary>
        private string _IDInSource = string.Empty;
        private string _BlockType = string.Empty;
        private string _SubsystemIDInSource = string.Empty;

        // IDisposable
        private bool disposedValue = false; // 重複する呼び出しを検出するには

        #endregion
    }
}

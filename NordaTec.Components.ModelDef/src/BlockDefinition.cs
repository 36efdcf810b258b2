/*
 * Holds one block of a model: its source-side ID, name, type and the ID of the subsystem it sits
 * in. It is filled either from a block row of the model data set or from a "BlockInfo" line of a
 * file, and Save writes the same three values back as one such line. ModelIndex and
 * SubsystemIDInSource are not stored separately but are cut out of the source ID, which is a
 * dot-separated string such as "M0.S0.B0". Each setter raises IsDirty only when the value really
 * changes.
 */
using System;
using System.Text;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// Блочное определение параметров.
    /// </summary>
    internal class BlockDefinition : Definition, IDisposable
    {
        #region constants
        /// <summary>
        /// Written first by Save and expected by the file Load.
        /// </summary>
        private const string K_FILEID_BLOCKINFO = "BlockInfo";

        /// <summary>
        /// Only its first character is used, as the separator passed to Split.
        /// </summary>
        private const string K_ID_DELIMITER = ".";
        #endregion constants

        #region fields
        /// <summary>
        /// A flag to detect redundant calls
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The manager that created this definition; cleared on disposal.
        /// </summary>
        private BlockDefManager _BlockDefManager;

        /// <summary>
        /// ブロックのソース側でのID。モデルごとに一位。
        /// BlockIndex, SubSystemIndex, ModelID（モデル番号）を意味する。
        /// .
        /// SomeModelBlock.SomeSubsystemBlock.Some2ndBlock
        /// の形式.
        /// </summary>
        private string _IDInSource = string.Empty;

        /// <summary>
        /// Block type as read from the row or the file; written as the last value by Save.
        /// </summary>
        private string _BlockType = string.Empty;

        /// <summary>
        /// ブロックが属するサブシステムのID
        /// </summary>
        private string _SubsystemIDInSource = string.Empty;
        #endregion fields
        #region constructors
        /// <summary>
        /// Создает экземпляр класса BlockDefinition.
        /// </summary>
        private BlockDefinition()
        {
        }

        /// <summary>
        /// Создает экземпляр класса BlockDefinition с указанным владельцем (менеджером).
        /// </summary>
        /// <param name="owner"></param>
        public BlockDefinition(BlockDefManager owner)
        {
            // Kept so Owner can lead back to the manager.
            _BlockDefManager = owner;
        }
        #endregion constructors
        #region destructors
        /// <summary>
        /// Освобождает занимаемые объектом ресурсы.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only managed disposal drops the manager reference, so a disposed block no
                    // longer refers to it.
                    _BlockDefManager = null;
                }

                disposedValue = true;
            }
        }
        #endregion destructors

        #region properties
        /// <summary>
        /// 所属するブロック定義管理クラス
        /// </summary>
        public BlockDefManager Owner
        {
            get
            {
                return _BlockDefManager;
            }
        }

        /// <summary>
        /// ブロックのソース側でのIDを取得する。
        /// </summary>
        public override string Key
        {
            get
            {
                return _IDInSource;
            }
        }

        /// <summary>
        /// ブロックのソース側でのID。モデルごとに一位。BlockIndex, SubSystemIndex, ModelID（モデル番号）を意味する。
        /// </summary>
        public string IDInSource
        {
            get
            {
                return _IDInSource;
            }
            set
            {
                // Assigning the current value leaves IsDirty untouched.
                if (_IDInSource != value)
                {
                    _IDInSource = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// ブロック名
        /// </summary>
        public string BlockName
        {
            get
            {
                // BlockName is the base Name; unlike CommonDefinition there is no uniqueness check
                // on this name.
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// ブロックタイプ
        /// </summary>
        public string BlockType
        {
            get
            {
                return _BlockType;
            }
            set
            {
                // Same change-only rule as IDInSource.
                if (_BlockType != value)
                {
                    _BlockType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// ブロックが属するサブシステムのID
        /// </summary>
        public string SubsystemIDInSource
        {
            get
            {
                return _SubsystemIDInSource;
            }
            set
            {
                // Same change-only rule as IDInSource.
                if (_SubsystemIDInSource != value)
                {
                    _SubsystemIDInSource = value;
                    IsDirty = true;
                }
            }
        }
        #endregion properties
        #region methods
        /// <summary>
        /// Загружает блочное определение параметров из указанной строки из модели.
        /// </summary>
        /// <param name="blockRow"></param>
        /// <param name="subSystemDataTable"></param>
        /// <param name="modelIndex"></param>
        /// <returns></returns>
        public bool Load(ModelDataSet.BlockRow blockRow, ModelDataSet.SubSystemDataTable subSystemDataTable, int modelIndex)
        {
            // A null row makes the caller dispose this definition.
            if (blockRow == null)
            {
                return false;
            }

            // ModelIndex is set first because it is one of the inputs of the source ID built
            // below.
            ModelIndex = modelIndex;
            BlockName = blockRow.Name;
            BlockType = blockRow.Type;
            // _SubsystemIDInSourceはブロックが属するサブシステムのIDを保存する
            string subSystemID = ModelDataSetUtil.GetSubSystemID(subSystemDataTable, blockRow.SubSysIdx);
            // The source ID is built by CommonUtil from the model index, the subsystem ID looked
            // up by SubSysIdx, SysIdx and the block Index.
            IDInSource = CommonUtil.GetBlockIDInSource(modelIndex, subSystemID, blockRow.SysIdx, blockRow.Index);
            // SubsystemIDInSource算出のため追加
            SubsystemIDInSource = GetSubsystemIDInSource(_IDInSource);

            return true;
        }

        /// <summary>
        /// ファイルから読み込む。
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public override bool Load(BEBFile file)
        {
            // The values at positions 1, 2 and 3 are taken as ID, name and type, the order in
            // which Save appends them after the tag.
            string[] line1 = ReadLine(file, K_FILEID_BLOCKINFO, 3, true);
            IDInSource = line1[1];
            BlockName = line1[2];
            BlockType = line1[3];
            // The model index is not written to the file; it is recovered from the first part of
            // the ID.
            ModelIndex = GetModelIndex(_IDInSource);
            SubsystemIDInSource = GetSubsystemIDInSource(_IDInSource);
            // Consumes the end of this definition's record in the file.
            ReadEndLine(file);

            // Returns true on every path that does not throw; a bad ID makes GetModelIndex throw
            // instead.
            return true;
        }

        /// <summary>
        /// ファイルに保存する。
        /// </summary>
        /// <param name="file"></param>
        public override void Save(BEBFile file)
        {
            // A null file writes nothing and raises no error.
            if (file == null)
            {
                return;
            }
            try
            {
                // The line begins with the "BlockInfo" tag; AppendValue adds ID, quoted name and
                // type after it.
                StringBuilder sb = new StringBuilder(K_FILEID_BLOCKINFO);
                AppendValue(sb, _IDInSource);
                AppendValue(sb, "\"" + BlockName + "\"");
                AppendValue(sb, _BlockType);
                // Any exception while writing is passed on to the caller.
                file.WriteLine(sb.ToString());
            }
            catch (Exception)
            {
                // Rethrows with the original stack, so failures reach the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// パラメータのコピーを行う。ブロックについてはパラメータ等自身では無いので、処理のみを行う。
        /// </summary>
        public override void CopyFrom(Definition definition)
        {
            if (definition == null)
            {
                return;
            }
            // A definition that isn't a BlockDefinition gives null here and is not copied.
            BlockDefinition parameter = definition as BlockDefinition;
            // Copying from itself is skipped.
            if (parameter == null || parameter == this)
            {
                return;
            }

            // The base copy runs before the block fields are copied.
            base.CopyFrom(definition);
            IDInSource = parameter.IDInSource;
            BlockName = parameter.BlockName;
            BlockType = parameter.BlockType;
            SubsystemIDInSource = parameter.SubsystemIDInSource;
        }
        #endregion methods

        #region internal methods
        /// <summary>
        /// ブロックのソース側でのIDからモデルIndexを取得する
        /// </summary>
        protected int GetModelIndex(string iDInSource)
        {
            // 1番目の"."で区切る。"M0.S0.B0"を".","M0","S0.B0"に区切り、"M0"のindexを渡せばOK
            string[] splitResult = iDInSource.Split(K_ID_DELIMITER[0]);
            // For "M12.S0.B3" the first part is "M12"; Substring(1) gives "12", which converts to
            // 12. A first part that is empty throws ArgumentOutOfRangeException, and one whose
            // rest is not a number throws FormatException.
            if (splitResult.Length > 0)
            {
                return Convert.ToInt32(splitResult[0].Substring(1));
            }
            return -1;
        }

        /// <summary>
        /// 「M○.S○」までをサブシステムIDとして切り取って返します
        /// </summary>
        /// <param name="iDInSource"></param>
        /// <returns></returns>
        protected string GetSubsystemIDInSource(string iDInSource)
        {
            // モデルのインデックスを１個目の"."で区切った
            string[] splitResult = iDInSource.Split(K_ID_DELIMITER[0]);

            // モデルのインデックスの後の"."があれば.を飛ばす
            if (splitResult.Length > 1)
            {
                // "M0.S0.B0" gives "M0.S0"; an ID without any dot gives an empty string.
                return splitResult[0] + K_ID_DELIMITER + splitResult[1];
            }
            return string.Empty;
        }
        #endregion internal methods
    }
}

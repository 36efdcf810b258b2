/*
 * Base for definition records that are read from and written to a BEBFile as comma-separated
 * lines. The Name and ModelIndex setters mark the record dirty only when the value actually
 * changes, and CopyFrom goes through those setters, so a copy sets IsDirty only where values
 * differ. Load, Save, InitName and IsSavedOn are virtual with neutral results. ReadLine reads a
 * line, splits it, and checks its field count and leading identifier. ReadEndLine expects the
 * closing "End" line, and AppendValue builds lines with the same delimiter. Dispose releases the
 * namer reference once.
 */
using System;
using System.ComponentModel;
using System.Text;

using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 定義情報の共通情報です。
    /// </summary>
    internal class Definition : IDisposable
    {
        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Definition()
        {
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
        protected virtual void Dispose(bool disposing)
        {
            // disposedValue turns any later Dispose call into a no-op, so the namer is cleared at
            // most once.
            if (!disposedValue)
            {
                // Only the disposing path clears the namer; with false nothing is released, but
                // the object is still marked disposed.
                if (disposing)
                {
                    // Dispose可能なマネージドリソースを開放する

                    _UniqueNamer = null;
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// リソースを開放します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region property

        /// <summary>
        /// 定義情報が未保存であることを示します。
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDirty
        {
            get { return _Dirty; }
            set { _Dirty = value; }
        }

        /// <summary>
        /// 一意な名前を格納するプロパティ
        /// </summary>
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                // Assigning the same name leaves the dirty flag alone, so re-setting unchanged
                // values does not mark the definition unsaved.
                if (_Name != value)
                {
                    _Name = value;
                    _Dirty = true;
                }
            }
        }

        /// <summary>
        /// キーとなるプロパティ
        /// </summary>
        public virtual string Key
        {
            // The base definition has no key and returns the empty string.
            get { return string.Empty; }
        }

        /// <summary>
        /// モデルのインデックス値
        /// </summary>
        /// <remarks>
        /// これは、内部IDを分解した値を代入していることに注意する
        /// </remarks>
        [Browsable(false)]
        public virtual int ModelIndex
        {
            get { return _ModelIndex; }
            set
            {
                if (_ModelIndex != value)
                {
                    _ModelIndex = value;
                    _Dirty = true;
                }
            }
        }

        /// <summary>
        /// 名前の管理情報
        /// </summary>
        protected virtual UniqueNamer Namer
        {
            get { return _UniqueNamer; }
            set { _UniqueNamer = value; }
        }

        #endregion

        #region public virtual function

        /// <summary>
        /// ファイルから情報を読み込みます。
        /// </summary>
        /// <param name="file">入力元のファイル情報</param>
        /// <returns>成否</returns>
        public virtual bool Load(BEBFile file)
        {
            // The base Load reads nothing from the file and reports success.
            return true;
        }

        /// <summary>
        /// ファイルに情報を保存します。
        /// </summary>
        /// <param name="file">入力先のファイル情報</param>
        public virtual void Save(BEBFile file)
        {
        }

        /// <summary>
        /// 代入演算子です。
        /// </summary>
        /// <param name="definition">代入元の定義情報</param>
        public virtual void CopyFrom(Definition definition)
        {
            // A null source or a copy onto itself changes nothing and leaves IsDirty as it was.
            if (definition == null) { return; }
            if (definition == this) { return; }
            // Copying through the property setters marks this definition dirty only if the name or
            // index differs from the source.
            this.Name = definition.Name;
            this.ModelIndex = definition.ModelIndex;
        }

        /// <summary>
        ///  名前を初期化する。
        /// </summary>
        /// <param name="firstTry">最初/2回目の試行</param>
        /// <returns>新規に名前を割り当てたかどうか=true, 使いまわしかどうか=false</returns>
        public virtual bool InitName(bool firstTry)
        {
            // The base returns false, which by the documented contract means no new name was
            // assigned.
            return false;
        }

        /// <summary>
        /// ファイルに書き出す対象なのかを示します。
        /// </summary>
        /// <param name="file">対象のファイル</param>
        public virtual bool IsSavedOn(BEBFile file)
        {
            // By default a definition is written to whatever file is given.
            return true;
        }

        #endregion

        #region protected virtual function

        /// <summary>
        /// 最初の一行を読み込み、内容を分解する
        /// </summary>
        /// <param name="id">期待されるファイルID</param>
        /// <param name="count">期待されるカンマの数</param>
        /// <param name="doubleQuotationCare">ダブルクォートによるエスケープ文字の検査を行う</param>
        /// <returns>分解した文字列配列</returns>
        protected virtual string[] ReadLine(BEBFile file, string id, int count, bool doubleQuotationCare = false)
        {
            string[] items = new string[0];
            // 1行読み込み
            string line = string.Empty;
            // A false return means the file ended before the expected line, so it is reported as
            // an invalid file.
            if (!file.ReadLine(ref line))
            {
                throw new InvalidFileException( string.Format( Resources.Exception_InvalidFile, file.FilePath ), file.FilePath );
            }

            // コンマ区切りで分割
            if (doubleQuotationCare)
            {
                // Quote-aware splitting is used only on request; the plain split below would also
                // break a field at a comma inside quotes.
                items = CommonUtil.SplitCommaLine(line);
            }
            else
            {
                items = line.Split(K_DATAINFO_DELIMITER);
            }
            // count is the expected number of commas, so at least count+1 fields are needed: with
            // count 3, "X,a,b,c" gives 4 items and passes, while "X,a,b" gives 3 and throws. Extra
            // fields are accepted.
            if (items.Length < count + 1)
            {
                throw new InvalidFileException( string.Format( Resources.Exception_InvalidFile, file.FilePath ), file.FilePath );
            }

            // ファイルIDチェック
            if (items[0] != id)
            {
                // The identifier check comes after the length check, so items[0] always exists
                // here; the message reports the identifier actually found.
                throw new InvalidFileException( string.Format( Resources.Exception_UnknownIdentifier, items[0] ), file.FilePath );
            }
            return items;
        }

        /// <summary>
        /// ファイルの末尾を読み込んで、チェックを行う
        /// </summary>
        protected virtual void ReadEndLine(BEBFile file)
        {
            string line = string.Empty;
            if (!file.ReadLine(ref line))
            {
                throw new InvalidFileException( string.Format( Resources.Exception_InvalidFile, file.FilePath ), file.FilePath );
            }

            // The comparison is exact and case-sensitive, so "end" or "End " is rejected.
            if (line != K_ENDLINE_IDENTIFIER)
            {
                throw new InvalidFileException( string.Format( Resources.Exception_UnknownIdentifier, line ), file.FilePath );
            }
        }

        /// <summary>
        /// 文字列をカンマ区切りの要素に追加する
        /// </summary>
        protected virtual void AppendValue(StringBuilder stringBuilder, object value)
        {
            // A null builder is silently ignored.
            if (stringBuilder == null) { return; }

            // The delimiter is added only before a value that follows existing text, so appending
            // 1, 2 and 3 to an empty builder gives "1,2,3".
            if (stringBuilder.Length > 0) { stringBuilder.Append(K_DATAINFO_DELIMITER); }
            stringBuilder.Append(value);
        }

        #endregion

        #region private property

        private const char K_DATAINFO_DELIMITER = ',';
        private const string K_ENDLINE_IDENTIFIER = "End";

        // IDisposable
        private bool disposedValue = false;	      // 重複する呼び出しを検出するには

        private bool _Dirty = false;
        private string _Name = "";
        private UniqueNamer _UniqueNamer;
        /// <summary>
        /// ModelIndex starts at -1 until it is set or copied.
        /// </summary>
        private int _ModelIndex = -1;

        #endregion
    }
}

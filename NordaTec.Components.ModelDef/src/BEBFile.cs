/*
 * Reads and writes a line-based text format of nested Begin/End blocks that opens with a fixed
 * header carrying a file type and an integer version. A load opens a reader, checks the header
 * against the configured FileType and takes the version from it; callers then pull trimmed,
 * non-blank lines through ReadLine until CloseLoadFile. A save writes into a hidden temporary file
 * next to the target and emits the header first. Callers then add indented lines and blocks, and
 * CloseSaveFile hands the temporary file to FileUtil.MoveFile for the target path. Only one
 * direction can be open at a time, and FileType and FileVersion are locked while either stream is
 * open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// BaseEditBase用ファイル
    /// </summary>
    class BEBFile : IDisposable
    {
        /// <summary>
        /// Public values equal to the tags written by WriteBeginLine and WriteEndLine, so a line
        /// read back as "Begin,Name" opens a block and "End" closes the innermost one.
        /// </summary>
        public const string K_FILETAG_BEGIN = "Begin";
        public const string K_FILETAG_END = "End";

        /// <summary>
        /// One indentation level, added per open block when writing; ReadLine trims every line, so
        /// indentation never affects what is read back.
        /// </summary>
        const string K_INDENT = "    ";
        const string K_FILETYPE = "Type";
        const string K_FILEVERSION = "Version";
        const string K_BEGIN = "Begin";
        const string K_HEADER = "Header";
        /// <summary>
        /// Resolves to "Begin,Header", the exact first non-blank line ReadHeaderBlock accepts.
        /// </summary>
        const string K_BEGINHEADER = K_BEGIN + "," + K_HEADER;
        const string K_END = "End";
        const string K_FILEEXTENSION_MDR = ".mdr";
        const int K_FILEID_FILEVERSION = 2;

        /// <summary>
        /// Prefix for every WriteLine; grows by K_INDENT in WriteBeginLine and shrinks by it in
        /// WriteEndLine.
        /// </summary>
        string _CurrentIndent = string.Empty;
        /// <summary>
        /// Names of the blocks opened by WriteBeginLine, innermost on top; cleared when a save
        /// opens or closes.
        /// </summary>
        Stack<string> _Block;
        StreamReader _StreamReader;
        StreamWriter _StreamWriter;
        /// <summary>
        /// Set only while a save is open; Dispose deletes the file it names when CloseSaveFile was
        /// never reached.
        /// </summary>
        string _TempFilePath = string.Empty;
        string _FileType = string.Empty;
        string _FilePath = string.Empty;
        /// <summary>
        /// On load, replaced by the header's Version value (0 if the header is rejected); on save,
        /// written into the header as set beforehand.
        /// </summary>
        int _FileVersion;

        private bool disposedValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BEBFile()
        {
            _Block = new Stack<string>();
        }

        /// <summary>
        /// コンストラクタ（ファイルタイプ指定）
        /// </summary>
        /// <param name="fileType">ファイルタイプ</param>
        public BEBFile(string fileType)
            : this()
        {
            this.FileType = fileType;
        }

        /// <summary>
        /// コンストラクタ（ファイルタイプ、バージョン指定）
        /// </summary>
        /// <param name="fileType">ファイルタイプ</param>
        /// <param name="fileVersion">バージョン</param>
        public BEBFile(string fileType, int fileVersion)
            : this(fileType)
        {
            this.FileVersion = fileVersion;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns every Dispose after the first into a no-op, and _Block is left null
            // afterwards.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Streams are closed before the temporary file is deleted so the writer no
                    // longer holds it open.
                    if (_StreamReader != null)
                    {
                        _StreamReader.Close();
                        _StreamReader = null;
                    }
                    if (_StreamWriter != null)
                    {
                        _StreamWriter.Close();
                        _StreamWriter = null;
                    }
                    // An abandoned save therefore discards the temporary file, and the target path
                    // is never written by this class.
                    if (!string.IsNullOrEmpty(_TempFilePath))
                    {
                        FileUtil.DeleteFile(_TempFilePath);
                        _TempFilePath = string.Empty;
                    }
                    if (_Block != null)
                    {
                        _Block.Clear();
                        _Block = null;
                    }
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
        }

        /// <summary>
        /// FileType
        /// </summary>
        /// <value></value>
        public string FileType
        {
            get
            {
                return _FileType;
            }
            set
            {
                // Type and version are what the header is built from and checked against, so they
                // cannot change once a stream is open.
                if (this.IsOpened)
                {
                    throw new InvalidOperationException();
                }
                // Empty strings are rejected as well as null, since the header line "Type," needs
                // a type after the comma.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException();
                }

                _FileType = value;

            }
        }

        /// <summary>
        /// FileVerion
        /// </summary>
        /// <value></value>
        public int FileVersion
        {
            get { return _FileVersion; }
            set
            {
                if (this.IsOpened)
                {
                    throw new InvalidOperationException();
                }
                _FileVersion = value;
            }
        }

        /// <summary>
        /// FilePath
        /// </summary>
        /// <value></value>
        public string FilePath
        {
            get { return _FilePath; }
        }

        /// <summary>
        /// IsMdr
        /// </summary>
        /// <value></value>
        public bool IsMdr
        {
            get
            {
                if (string.IsNullOrEmpty(_FilePath))
                {
                    return false;
                }
                else
                {
                    // The extension test ignores case, so "model.MDR" counts; it reflects the open
                    // file only, since both Close methods clear _FilePath.
                    return _FilePath.ToLower().EndsWith(K_FILEEXTENSION_MDR);
                }
            }
        }

        /// <summary>
        /// IsOpened
        /// </summary>
        bool IsOpened
        {
            get
            {
                // True while either a load or a save is open; OpenLoadFile and OpenSaveFile refuse
                // to start while this holds.
                return _StreamReader != null || _StreamWriter != null;
            }
        }

        /// <summary>
        /// OpenLoadFile
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public void OpenLoadFile(string filePath)
        {
            // Both directions use code page 932, so the file's bytes are in that encoding rather
            // than UTF-8.
            if (this.IsOpened)
            {
                throw new InvalidOperationException();
            }

            //読み込み
            _StreamReader = new StreamReader(filePath, Encoding.GetEncoding(932));
            _FilePath = filePath;

            //ヘッダ部読み込み
            if (!this.ReadHeaderBlock())
            {
                // The reader is closed and the path cleared before throwing, so a failed open
                // leaves the object ready for another attempt.
                this.CloseLoadFile();
                throw new Exception("Syntax error.");
            }
        }

        /// <summary>
        /// CloseLoadFile
        /// </summary>
        public void CloseLoadFile()
        {
            // Does nothing when no file is being loaded.
            if (_StreamReader == null)
            {
                return;
            }

            _StreamReader.Close();
            _StreamReader = null;
            _FilePath = string.Empty;
        }

        /// <summary>
        /// ReadLine
        /// </summary>
        /// <param name="lineText"></param>
        /// <returns></returns>
        public bool ReadLine(ref string lineText)
        {
            // With no open reader this returns false, which callers cannot tell apart from end of
            // data.
            if (_StreamReader == null)
            {
                return false;
            }

            // Lines come back trimmed with blank lines skipped; the four header lines were already
            // consumed by OpenLoadFile.
            return this.ReadLine(_StreamReader, ref lineText);
        }

        /// <summary>
        /// OpenSaveFile
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public void OpenSaveFile(string filePath)
        {
            // A load or save already in progress must be closed first.
            if (this.IsOpened)
            {
                throw new InvalidOperationException();
            }

            //書き込みtempファイルを作成
            string tempFilePath = this.GetTempFilePath(filePath);
            // Output goes to a randomly named temporary file in the target's directory, so the
            // target itself is untouched until CloseSaveFile.
            _StreamWriter = new StreamWriter(tempFilePath, false, Encoding.GetEncoding(932));
            // the format ends lines with CR+LF (a lone LF belongs to the text), also where the platform default differs
            _StreamWriter.NewLine = "\r\n";
            // The temporary file is marked hidden while it is being written.
            System.IO.File.SetAttributes(tempFilePath, FileAttributes.Hidden);   //Hiddenにする
            // Kept for CloseSaveFile, which moves the temporary file to this path, and for IsMdr
            // during the save.
            _FilePath = filePath;
            _TempFilePath = tempFilePath;

            //書き込み用ブロック情報クリア
            _Block.Clear();

            //ヘッダブロック書き込み
            this.WriteHeaderBlock();
        }

        /// <summary>
        /// CloseSaveFile
        /// </summary>
        public void CloseSaveFile()
        {
            // Does nothing when no save is open.
            if (_StreamWriter == null)
            {
                return;
            }

            //書き込みファイルを閉じる
            _StreamWriter.Close();
            // The writer is closed first so all buffered text is flushed and the file released
            // before it is moved.
            _StreamWriter = null;

            //tempファイルからファイルへ変更
            FileUtil.MoveFile(_TempFilePath, _FilePath);
            // Both paths are cleared, so IsMdr turns false and a new open can start.
            _FilePath = string.Empty;
            _TempFilePath = string.Empty;

            //後処理
            _Block.Clear();
        }

        /// <summary>
        /// WriteBeginLine
        /// </summary>
        /// <param name="blockName">ブロック名</param>
        public void WriteBeginLine(string blockName)
        {
            // Ignored when no save is open. The "Begin,Name" line is written at the parent's
            // indent and the indent grows afterwards, so a block's contents sit one level deeper:
            // opening "A" then "B" gives "Begin,A", "    Begin,B" and B's contents at eight
            // spaces.
            if (_StreamWriter == null)
            {
                return;
            }

            //内部情報更新
            _Block.Push(blockName);

            //ファイルに書き込み
            this.WriteLine(K_BEGIN + "," + blockName);

            //インデントを更新
            _CurrentIndent += K_INDENT;
        }

        /// <summary>
        /// WriteEndLine
        /// </summary>
        /// <param name="blockName">ブロック名</param>
        public void WriteEndLine(string blockName)
        {
            // The indent shrinks before "End" is written, so End lines up with its Begin; each
            // call needs a matching earlier WriteBeginLine, since removing four characters from a
            // shorter indent throws ArgumentOutOfRangeException.
            if (_StreamWriter == null)
            {
                return;
            }

            //内部情報更新
            if (_Block.Count != 0)
            {
                // Popping only when non-empty keeps the stack from throwing, but the indent is
                // still reduced below.
                _Block.Pop();
            }

            //インデントを更新
            _CurrentIndent = _CurrentIndent.Remove(0, K_INDENT.Length);

            //ファイルに書き込み
            this.WriteLine(K_END);
        }

        /// <summary>
        /// WriteLine
        /// </summary>
        /// <param name="lineText">行テキスト</param>
        public bool WriteLine(string lineText)
        {
            if (_StreamWriter == null)
            {
                return false;
            }

            // Every line gets the current block indent prefixed; callers pass text without leading
            // spaces.
            _StreamWriter.WriteLine(_CurrentIndent + lineText);

            return true;
        }

        /// <summary>
        /// ReadLine(Private)
        /// </summary>
        /// <param name="reader">読み込んだStreamReader</param>
        /// <param name="lineText"></param>
        /// <returns></returns>
        bool ReadLine(StreamReader reader, ref string lineText)
        {
            // Reads one logical line char by char: CR+LF ends it, a lone LF is kept as text, and a
            // lone CR also ends the line and is dropped. Lines that trim to empty are skipped
            // until data or end of stream.
            StringBuilder sb = new StringBuilder();
            string テキスト = string.Empty;
            // Set when a CR is followed by LF, so the next LF is taken as the terminator rather
            // than as text.
            bool CrLfフラグ = false; // CR+LFフラグ

            while (true)
            {
                // -1 means end of stream and falls through to finish whatever has been collected.
                int readChar = reader.Read();
                if (readChar != -1)
                {
                    char tempChar = Convert.ToChar(readChar);

                    if (tempChar == '\r')  //CR?
                    {
                        // Peek looks ahead without consuming, so the LF is read on the next pass
                        // and the CR itself is never appended.
                        if (Convert.ToChar(reader.Peek()) == '\n')  //LF?
                        {
                            CrLfフラグ = true;
                            continue;
                        }
                    }
                    else if (tempChar == '\n')  //LF?
                    {
                        // Only an LF that directly follows a CR ends the line.
                        if (CrLfフラグ == true)
                        {
                            CrLfフラグ = false;
                        }
                        else
                        {
                            // A lone LF stays inside the line text.
                            sb.Append(tempChar);
                            continue;
                        }
                    }
                    else
                    {
                        sb.Append(tempChar);
                        continue;
                    }
                }

                // Example: "    Type,ABC\r\n" yields "Type,ABC", dropping the indent written by
                // WriteLine.
                テキスト = sb.ToString().Trim();

                if (テキスト == string.Empty)
                {
                    // A blank line is skipped by continuing; the builder is not reset but holds
                    // only whitespace, which the next Trim removes.
                    if (reader.EndOfStream == false)
                    {
                        continue;
                    }
                    テキスト = string.Empty;
                }
                break;
            }

            lineText = (string)テキスト;

            // False means no non-blank line was left before end of stream.
            return テキスト != string.Empty;
        }

        /// <summary>
        /// ヘッダ部読み込み
        /// </summary>
        /// <returns></returns>
        bool ReadHeaderBlock()
        {
            // Expects exactly four non-blank lines: "Begin,Header", "Type,<FileType>",
            // "Version,<n>" and "End"; any mismatch or early end returns false.
            string lineText = string.Empty;
            int version = 0;

            // Reset first so a rejected header leaves the version at 0.
            _FileVersion = 0;

            //「Begin,Header」行読み込み
            if (this.ReadLine(ref lineText))
            {
                if (lineText != K_BEGINHEADER)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            //「Type,[ファイルタイプ]」行読み込み
            if (this.ReadLine(ref lineText))
            {
                // The type must match the configured FileType exactly, so FileType has to be set
                // before OpenLoadFile.
                if (lineText != (K_FILETYPE + "," + _FileType))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            //「Version,[バージョン]」行読み込み
            if (this.ReadLine(ref lineText))
            {
                // Spaces around the comma are allowed: "Version , 3" splits at index 8 into
                // "Version " (end-trimmed to match) and " 3" (start-trimmed, giving 3). A
                // non-numeric value throws from Convert.ToInt32 rather than returning false.
                int nIndex = lineText.IndexOf(',');
                if (nIndex == -1)
                {
                    return false;
                }
                if (lineText.Substring(0, nIndex).TrimEnd() != K_FILEVERSION)
                {
                    return false;
                }

                //バージョン情報取得
                version = Convert.ToInt32(lineText.Substring(nIndex + 1, lineText.Length - nIndex - 1).TrimStart());
            }
            else
            {
                return false;
            }

            //「End」行読み込み
            if (this.ReadLine(ref lineText))
            {
                if (lineText != K_END)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // Stored only after the End line is confirmed.
            _FileVersion = version;

            return true;
        }

        /// <summary>
        /// ヘッダ部書込み
        /// </summary>
        void WriteHeaderBlock()
        {
            // Writes straight to the stream with a fixed indent, bypassing _CurrentIndent and
            // _Block, so the header is not an open block; ReadHeaderBlock reads these four lines
            // back.
            _StreamWriter.WriteLine(K_BEGINHEADER);                 // "Begin,Header"
            _StreamWriter.WriteLine(K_INDENT + K_FILETYPE + "," + _FileType);// "    Type,[ファイルタイプ]"
            _StreamWriter.WriteLine(K_INDENT + K_FILEVERSION + "," + _FileVersion);      // "    Version,[バージョン]"
            _StreamWriter.WriteLine(K_END);                         // "End"
        }

        /// <summary>
        /// テンポラリファイルパス取得
        /// </summary>
        /// <returns></returns>
        string GetTempFilePath(string filePath)
        {
            // Using the target's directory places the temporary file beside the target it will be
            // moved onto.
            string dirPath = Path.GetDirectoryName(filePath);
            string tempFilePath = string.Empty;

            // Names ("~" plus a random 8.3 name) are drawn again until no file of that name
            // exists.
            do
            {
                //ランダムな文字列を作る(~+8文字+.+3文字)
                string tempFileShortName = "~" + Path.GetRandomFileName();

                //ランダムな文字列+指定したディレクトリパスでテンポラリファイルパスを作成
                tempFilePath = Path.Combine(dirPath, tempFileShortName);

                //テンポラリファイルパスが重複していないか確認
            } while (File.Exists(tempFilePath));

            return tempFilePath;
        }
    }
}

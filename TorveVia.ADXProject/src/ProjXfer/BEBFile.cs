using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TorveVia.ADXProject.ProjXfer
{
    /// <summary>
    /// B&E Block file format utility class.
    /// </summary>
    internal class BEBFile : IDisposable
    {
        #region Public Constants
        /// <summary>
        /// FileTag begin.
        /// </summary>
        public const string K_FILETAG_BEGIN = "Begin";

        /// <summary>
        /// FileTag end.
        /// </summary>
        public const string K_FILETAG_END = "End";
        #endregion

        #region Private Constants
        private const string K_INDENT = "    ";
        private const string K_FILETYPE = "Type";
        private const string K_FILEVERSION = "Version";
        private const string K_BEGIN = "Begin";
        private const string K_HEADER = "Header";
        private const string K_BEGINHEADER = K_BEGIN + "," + K_HEADER;
        private const string K_END = K_FILETAG_END;
        private const string K_FILEEXTENSION_MDR = ".mdr";
        private const int K_FILEID_FILEVERSION = 2;
        #endregion

        #region Private / Internal Instance Variables

        /// <summary>
        /// B&E block stack.
        /// </summary>
        private Stack<string> _Block;

        /// <summary>
        /// Stream reader for load to file.
        /// </summary>
        private StreamReader _StreamReader;

        /// <summary>
        /// Stream writer for save to file.
        /// </summary>
        private StreamWriter _StreamWriter;

        private bool disposedValue;

        /// <summary>
        /// Indent text.
        /// </summary>
        private string _CurrentIndent = string.Empty;

        /// <summary>
        /// Temporary save file path.
        /// </summary>
        private string _TempFilePath = string.Empty;

        /// <summary>
        /// Defined file type.
        /// </summary>
        private string _FileType = string.Empty;

        /// <summary>
        /// Defined file path.
        /// </summary>
        private string _FilePath = string.Empty;

        /// <summary>
        /// Defined file version.
        /// </summary>
        private int _FileVersion;
        #endregion

        #region Public Constructor / Method

        /// <summary>
        /// Initialize a new instance of the BEBFile class.
        /// </summary>
        public BEBFile()
        {
            _Block = new Stack<string>();
        }

        /// <summary>
        /// Initialize a new instance of the BEBFile class.
        /// </summary>
        /// <param name="fileType">file type</param>
        public BEBFile(string fileType)
            : this()
        {
            FileType = fileType;
        }

        /// <summary>
        /// Initialize a new instance of the BEBFile class.
        /// </summary>
        /// <param name="fileType">file type</param>
        /// <param name="fileVersion">file version</param>
        public BEBFile(string fileType, int fileVersion)
            : this(fileType)
        {
            FileVersion = fileVersion;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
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

                    // if there is residual temporary file, delete it.
                    if (!string.IsNullOrEmpty(_TempFilePath))
                    {
                        // Reached only when a save was opened but never closed, so the partial
                        // temporary file is discarded instead of replacing the target.
                        FileUtil.DeleteFile(_TempFilePath);
                        _TempFilePath = string.Empty;
                    }

                    if (_Block != null)
                    {
                        _Block.Clear();
                        _Block = null;
                    }
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Releases the reader and the writer and removes any unsaved temporary file. It does not
        /// move an open save to its target, so CloseSaveFile must be called to keep the output.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Public Property

        /// <summary>
        /// Get or set file type.
        /// </summary>
        public string FileType
        {
            get
            {
                return _FileType;
            }

            set
            {
                // The type and version are fixed while a file is open, because the header has
                // already been read or written with them.
                if (IsOpened == true)
                {
                    throw new InvalidOperationException();
                }

                // FileType must not be an empty string or null.
                if (string.IsNullOrEmpty(value) == true)
                {
                    throw new ArgumentNullException();
                }

                _FileType = value;
            }
        }

        /// <summary>
        /// Get or set file version.
        /// </summary>
        public int FileVersion
        {
            get
            {
                return _FileVersion;
            }

            set
            {
                if (IsOpened == true)
                {
                    throw new InvalidOperationException();
                }

                _FileVersion = value;
            }
        }

        /// <summary>
        /// Get file path.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _FilePath;
            }
        }

        /// <summary>
        /// Get whether the file is mdr or not.
        /// </summary>
        public bool IsMdr
        {
            get
            {
                if (string.IsNullOrEmpty(_FilePath))
                {
                    return false;
                }
                // The comparison lowercases the path only, so ".MDR" also matches. ToLower uses
                // the current culture.
                return _FilePath.ToLower().EndsWith(K_FILEEXTENSION_MDR);
            }
        }

        /// <summary>
        /// Get whether opened or not.
        /// </summary>
        private bool IsOpened
        {
            get
            {
                return _StreamReader != null || _StreamWriter != null;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Open load file.
        /// </summary>
        /// <param name="filePath">Load file path[in]</param>
        public void OpenLoadFile(string filePath)
        {
            if (IsOpened == true)
            {
                throw new InvalidOperationException();
            }

            // Code page 932 is used for both reading and writing, so files written here can be
            // read back byte-for-byte as the same text.
            _StreamReader = new StreamReader(filePath, Encoding.GetEncoding(932));

            _FilePath = filePath;

            if (ReadHeaderBlock() == false)
            {
                // Closes the reader, which also clears FilePath, so the instance can be opened
                // again after a header failure.
                CloseLoadFile();
                throw new Exception("Syntax error.");
            }
        }

        /// <summary>
        /// Close load file.
        /// </summary>
        public void CloseLoadFile()
        {
            if (_StreamReader == null)
            {
                return;
            }

            _StreamReader.Close();
            _StreamReader = null;
            _FilePath = string.Empty;
        }

        /// <summary>
        /// Load single line from load file.
        /// </summary>
        /// <param name="lineText">Read line[out]</param>
        /// <returns>True if a line was read. Otherwise it is false.</returns>
        public bool ReadLine(ref string lineText)
        {
            if (_StreamReader == null)
            {
                return false;
            }

            return ReadLine(_StreamReader, ref lineText);
        }

        /// <summary>
        /// Open save file
        /// </summary>
        /// <param name="filePath">Save file path[in]</param>
        public void OpenSaveFile(string filePath)
        {
            if (IsOpened == true)
            {
                throw new InvalidOperationException();
            }

            // Write to a hidden temporary file first; it is moved to the target path on close.
            string tempSaveFilePath = GetTempFilePath(filePath);

            _StreamWriter = new StreamWriter(tempSaveFilePath, false, Encoding.GetEncoding(932));
            // The temporary file is marked hidden only after the writer has created it.
            // SetAttributes needs the file to exist.
            File.SetAttributes(tempSaveFilePath, FileAttributes.Hidden);

            _FilePath = filePath;
            _TempFilePath = tempSaveFilePath;

            // Any leftover block names from an earlier save are dropped before the header is
            // written. The indent, however, is not reset here.
            _Block.Clear();

            WriteHeaderBlock();
        }

        /// <summary>
        /// Close save file
        /// </summary>
        public void CloseSaveFile()
        {
            if (_StreamWriter == null)
            {
                return;
            }

            // The writer must be closed before the move, so that all buffered text is on disk and
            // the handle is released.
            _StreamWriter.Close();
            _StreamWriter = null;

            // StreamWriter should be flushed and closed before following statements run!!
            FileUtil.MoveFile(_TempFilePath, _FilePath);
            // Cleared after the move so that Dispose does not delete the file that was just moved
            // into place.
            _FilePath = string.Empty;
            _TempFilePath = string.Empty;

            _Block.Clear();
        }

        /// <summary>
        /// Write "Begin" launch line.
        /// </summary>
        /// <param name="blockName">Block name[in]</param>
        public void WriteBeginLine(string blockName)
        {
            if (_StreamWriter == null)
            {
                return;
            }

            _Block.Push(blockName);
            WriteLine(K_BEGIN + "," + blockName);

            _CurrentIndent = _CurrentIndent + K_INDENT;
        }

        /// <summary>
        /// Write "End" last line.
        /// </summary>
        /// <param name="blockName">Block name[in]</param>
        public void WriteEndLine(string blockName)
        {
            if (_StreamWriter == null)
            {
                return;
            }

            if (_Block.Count > 0)
            {
                _Block.Pop();
            }

            // Assumes every end line follows a matching begin line. With no indent left, Remove
            // throws ArgumentOutOfRangeException. The block name is not checked against the stack,
            // and the pop is guarded only so that an empty stack does not throw.
            _CurrentIndent = _CurrentIndent.Remove(0, K_INDENT.Length);
            WriteLine(K_END);
        }

        /// <summary>
        /// Write single line.
        /// </summary>
        /// <param name="lineText">Write line[in]</param>
        /// <returns>True if the write is successful. Otherwise it is false.</returns>
        public bool WriteLine(string lineText)
        {
            if (_StreamWriter == null)
            {
                return false;
            }

            _StreamWriter.WriteLine(_CurrentIndent + lineText);

            return true;
        }

        /// <summary>
        /// Load single line.
        /// </summary>
        /// <param name="reader">File stream[in]</param>
        /// <param name="lineText">Read line[out]</param>
        /// <returns>True if a line was read. Otherwise it is false.</returns>
        private bool ReadLine(StreamReader reader, ref string lineText)
        {
            StringBuilder tempLineText = new StringBuilder();
            string result = string.Empty;
            bool isPrevCarriageReturn = false;

            while (true)
            {
                int readValue = reader.Read();

                // On -1 the end is reached; the collected text is the last line.
                if (readValue != -1)
                {
                    char c = Convert.ToChar(readValue);

                    if (c == '\r')
                    {
                        // Peek returns -1 at end of stream, and Convert.ToChar(-1) throws
                        // OverflowException. A file whose last character is a lone carriage return
                        // therefore fails here instead of ending the line.
                        if (Convert.ToChar(reader.Peek()) == '\n')
                        {
                            isPrevCarriageReturn = true;
                            continue;
                        }
                        // A lone carriage return ends the line.
                    }
                    else if (c == '\n')
                    {
                        // A line feed with no carriage return before it is kept as text, not
                        // treated as a break. For example "a\nb\r\n" reads as the single line
                        // "a\nb", which Trim leaves intact because the line feed is inside the
                        // text.
                        if (isPrevCarriageReturn == false)
                        {
                            tempLineText.Append(c);
                            continue;
                        }
                        isPrevCarriageReturn = false;
                    }
                    else
                    {
                        tempLineText.Append(c);
                        continue;
                    }
                }

                // Reached on end of stream, on CRLF, or on a lone carriage return. Surrounding
                // whitespace, including the indent written by WriteLine, is trimmed, so nesting is
                // not visible to callers.
                result = tempLineText.ToString().Trim();

                // Skip empty lines until the end of the file is reached.
                if (string.IsNullOrEmpty(result))
                {
                    if (reader.EndOfStream == false)
                    {
                        continue;
                    }

                    result = string.Empty;
                } //if

                break;
            }

            lineText = result;

            // False means either end of file or only blank lines up to the end. Callers cannot
            // tell the two apart, so the header check below treats both as a syntax error.
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// Header block load.
        /// </summary>
        /// <returns>True for a successful load. If false syntax error.</returns>
        private bool ReadHeaderBlock()
        {
            string lineText = string.Empty;
            int fileVersion = 0;

            // Cleared first so that a failed header read leaves version 0 instead of a value from
            // an earlier file.
            _FileVersion = 0;

            // Check if it is a corresponding file from the type block.
            if (ReadLine(ref lineText) == true)
            {
                if (lineText != K_BEGIN + "," + K_HEADER)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (ReadLine(ref lineText) == true)
            {
                // The header must name exactly the FileType set before opening. An empty type
                // compares against "Type," and fails for any real file.
                if (lineText != (K_FILETYPE + "," + _FileType))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (ReadLine(ref lineText) == true)
            {
                int pos = lineText.IndexOf(',');
                if (pos == -1)
                {
                    return false;
                }

                if ((lineText.Substring(0, pos).TrimEnd(Array.Empty<char>()) != K_FILEVERSION))
                {
                    return false;
                }

                // Convert.ToInt32 throws FormatException or OverflowException on a bad number
                // rather than returning false. For "Version, 2" this gives 2.
                fileVersion = Convert.ToInt32(lineText.Substring(pos + 1, lineText.Length - pos - 1).TrimStart(Array.Empty<char>()));
            }
            else
            {
                return false;
            }

            if (ReadLine(ref lineText) == true)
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

            _FileVersion = fileVersion;

            return true;
        }

        /// <summary>
        /// Header block write.
        /// </summary>
        private void WriteHeaderBlock()
        {
            // Written without _CurrentIndent so the header always starts at column zero, matching
            // the exact line comparisons in ReadHeaderBlock.
            _StreamWriter.WriteLine(K_BEGIN + "," + K_HEADER);
            _StreamWriter.WriteLine(K_INDENT + K_FILETYPE + "," + _FileType);
            _StreamWriter.WriteLine(K_INDENT + K_FILEVERSION + "," + _FileVersion);
            _StreamWriter.WriteLine(K_END);
        }

        /// <summary>
        /// Return temporal auto save file path
        /// </summary>
        /// <param name="filePath">File path[in]</param>
        /// <returns>File path for save</returns>
        private string GetTempFilePath(string filePath)
        {
            // For a bare file name GetDirectoryName returns an empty string, and Path.Combine then
            // yields a path relative to the current directory.
            string folder = Path.GetDirectoryName(filePath);
            string fileName = string.Empty;

            while (true)
            {
                // The "~" prefix plus a random name places the temporary file in the target's
                // folder, so the final move stays on the same volume. The loop retries only on a
                // name clash.
                fileName = "~" + Path.GetRandomFileName();

                string tempSaveFilePath = Path.Combine(folder, fileName);

                if (File.Exists(tempSaveFilePath) == false)
                {
                    return tempSaveFilePath;
                }
            }
        }
        #endregion
    }
}

/*
 * Reads a Shift JIS text file of brace-delimited sections into a ModelDataSet. The top-level Read
 * matches each trimmed line against the section keywords and hands the reader to the matching set
 * parser, which consumes lines up to its closing brace. Every parser derives from InfoParser.
 * Inside a block, a tab-separated name/value line sets the column of that name on the current
 * DataRow. A line that opens a nested block is passed to a sub-parser, together with a new row
 * chosen by GetSubInfoParserAndDataRow. When a block with a row closes, AdjustInfoRow then
 * AddInfoRow commit it. All parsers share one reader and read Source and IgnoreBadLineTrace from
 * the owning InfoFileParser.
 */
using System;
using System.Data;
using System.IO;
using System.Text;

namespace NordaTec.Components.ModelDef
{
	internal class InfoFileParser : IDisposable
	{
		#region Constant Declaration

		/// <summary>
		/// Each keyword ends in " {". The top-level loop matches it with StartsWith on the trimmed
		/// line, and the nested parsers match it with Contains on the raw line.
		/// </summary>
		protected const string KEYWORD_HEADER                 = "Header {";
		protected const string KEYWORD_MODELINFO              = "Model_Info {";
		protected const string KEYWORD_SUBSYSTEMINFO          = "SubSystem_Info {";
		protected const string KEYWORD_SUBSYSTEM              = "SubSystem {";
		protected const string KEYWORD_SYSTEMINFO             = "System_Info {";
		protected const string KEYWORD_SYSTEM                 = "System {";
		protected const string KEYWORD_BLOCK                  = "Block {";
		protected const string KEYWORD_BLOCKINFO              = "BlockIO_Info {";
		protected const string KEYWORD_SIGNAL                 = "Signal {";
		protected const string KEYWORD_PARAMETERSINFO         = "Parameters_Info {";
		protected const string KEYWORD_PARAMETER              = "Parameter {";
		protected const string KEYWORD_SIMDATAOBJ             = "SimDataObj {";
		protected const string KEYWORD_MDLREFSIGNALS          = "MdlRefSignals {";
		protected const string KEYWORD_MDLREFPARAMETERS       = "MdlRefParameters {";
		protected const string KEYWORD_ENUMINFO               = "Enum_Info {";
		protected const string KEYWORD_ENUM                   = "Enum {";
		protected const string KEYWORD_VALUES                 = "Values {";
		protected const string KEYWORD_FIXEDPOINTINFO         = "FixedPoint_Info {";
		protected const string KEYWORD_FIXEDPOINT             = "FixedPoint {";
		protected const string KEYWORD_BUSOBJECTINFO          = "BusObject_Info {";
		protected const string KEYWORD_BUSOBJECT              = "BusObject {";
		protected const string KEYWORD_ELEMENTS               = "Elements {";

		/// <summary>
		/// IsInfoEndLine uses these to tell a block opener from a closing line.
		/// </summary>
		protected const string KEYWORD_STARTELEMENT           = "{";
		protected const string KEYWORD_ENDELEMENT             = "}";

		protected const string TEXT_DOUBLEQUOTATION           = "\"";

		protected const string COLUMN_NAME                    = "Name";
		protected const string COLUMN_DATATYPE                = "DataType";
		protected const string COLUMN_INDEX                   = "Index";
		protected const string COLUMN_MDLREFINFOFILE          = "MdlRefInfofile";
		protected const string COLUMN_MDLREFFILE              = "MdlRefFile";

		/// <summary>
		/// Block names in the file use "//" where the dataset stores the "/" subsystem delimiter;
		/// BlockInfoParser replaces one with the other.
		/// </summary>
		protected const string REPLACEDSUBSYSTEMDELIMITEROFBLOCKNAME = "//";
		protected const string SUBSYSTEMDELIMITER                    = "/";

		// Shift JIS(932)
		protected const int CODEPAGEID_SJIS = 932;

		#endregion

		#region Private fields

		/// <summary>
		/// Generic parser with no nested handlers. It fills flat rows such as Model, SubSystem,
		/// MdlRef rows, FixedPoint and BusElement, and it is also exposed to every sub-parser as
		/// SharedInstance.
		/// </summary>
		private InfoParser _InfoParser;

		private SubsystemInfoSetParser _SubsystemInfoSetParser;
		private SystemInfoSetParser _SystemInfoSetParser;

		private ParameterInfoSetParser _ParameterInfoSetParser;
		private SignalInfoSetParser _SignalInfoSetParser;

		private EnumInfoSetParser _EnumInfoSetParser;

		private BusObjInfoSetParser _BusObjInfoSetParser;

		private FixedPointInfoSetParser _FixedPointInfoSetParser;

		private InfoFileHeaderParser _InfoFileHeaderParse;

		#endregion

		#region Constructor

		public InfoFileParser()
		{
			_InfoParser = new InfoParser(this);

			_SubsystemInfoSetParser = new SubsystemInfoSetParser(this);
			_SystemInfoSetParser = new SystemInfoSetParser(this);

			_ParameterInfoSetParser = new ParameterInfoSetParser(this);
			_SignalInfoSetParser = new SignalInfoSetParser(this);

			_EnumInfoSetParser = new EnumInfoSetParser(this);

			_BusObjInfoSetParser = new BusObjInfoSetParser(this);

			_FixedPointInfoSetParser = new FixedPointInfoSetParser(this);

			_InfoFileHeaderParse = new InfoFileHeaderParser(this);
		}

		#endregion

		#region Private fields

		/// <summary>
		/// When true, each unrecognised line is written to EventLog; it does not suppress them.
		/// </summary>
		private bool _IgnoreBadLineTrace = true;
		/// <summary>
		/// Stamped onto every Parameter and Signal row as it is committed.
		/// </summary>
		private string _Source = "info";
		#endregion

		#region Interface Implement of IDisposable

		/// <summary>
		/// Only drops the parser references; disposedValue makes a second call a no-op.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_InfoParser = null;
					_SubsystemInfoSetParser = null;
					_SystemInfoSetParser = null;

					_ParameterInfoSetParser = null;
					_SignalInfoSetParser = null;

					_EnumInfoSetParser = null;

					_BusObjInfoSetParser = null;
		
					_FixedPointInfoSetParser = null;

					_InfoFileHeaderParse = null;
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Used by the top-level loop for Model_Info and, through InfoParser.SharedInstance, by the
		/// set parsers for their flat sub-blocks.
		/// </summary>
		protected InfoParser SharedInstance
		{
			get
			{
				return _InfoParser;
			}
		}

		public bool IgnoreBadLineTrace
		{
			get
			{
				return _IgnoreBadLineTrace;
			}
			set
			{
				_IgnoreBadLineTrace = value;
			}
		}

		public string Source
		{
			get
			{
				return _Source;
			}
			set
			{
				_Source = value;
			}
		}
		#endregion

		#region Read

		/// <summary>
		/// Opens the file with code page 932. Any failure is rethrown as InvalidFileException,
		/// carrying the path and the number of lines read so far, so the message points at the line
		/// being parsed.
		/// </summary>
		public ModelDataSet Read(string filePath)
		{
			using (LineStreamReader reader = new LineStreamReader(filePath, Encoding.GetEncoding(CODEPAGEID_SJIS)))
			{
				try
				{
					return Read(reader);
				}
				catch (Exception ex)
				{
					throw new InvalidFileException(string.Format(NordaTec.Components.ModelDef.Properties.Resources.Exception_DetectUnexpectedErrorWithLine , reader.FilePath, reader.LineCount) + "\r\n" + ex.Message, reader.FilePath, reader.LineCount, ex);
				}
			}
		}

		/// <summary>
		/// Lines outside a recognised section are skipped, and logged if tracing is on. Each
		/// recognised section line passes control to one parser, which returns after the section's
		/// closing brace, so sections may appear in any order and more than once.
		/// </summary>
		protected virtual ModelDataSet Read(LineStreamReader reader)
		{
			ModelDataSet result = new ModelDataSet();

			while (!reader.EndOfStream)
			{
				string line = reader.ReadLine().Trim();

				if (!(string.IsNullOrEmpty(line)))
				{
					if (line.StartsWith(KEYWORD_MODELINFO))
					{
						// The model row is created detached and is added to the Model table only
						// when the block's closing brace is reached.
						SharedInstance.Read(reader, result, result.Model.NewModelRow());
					}
					else if (line.StartsWith(KEYWORD_SUBSYSTEMINFO))
					{
						_SubsystemInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_SYSTEMINFO))
					{
						_SystemInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_BLOCKINFO))
					{
						// BlockIO_Info sections hold Signal and MdlRefSignals blocks, so they go
						// to the signal parser.
						_SignalInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_PARAMETERSINFO))
					{
						_ParameterInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_ENUMINFO))
					{
						_EnumInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_FIXEDPOINTINFO))
					{
						_FixedPointInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_BUSOBJECTINFO))
					{
						_BusObjInfoSetParser.Read(reader, result);
					}
					else if (line.StartsWith(KEYWORD_HEADER))
					{
						_InfoFileHeaderParse.Read(reader, result);
					}
					else if (_IgnoreBadLineTrace)
					{
						// The logged line number is LineCount, the 1-based number of the line just
						// read.
						EventLog.WriteLog(NordaTec.Components.ModelDef.Properties.Resources.EventLog_IgnoreBadLine, reader.FilePath, reader.LineCount);
					}
				}
			}

			return result;
		}
		#endregion

		#region Protected Class InfoParser

		/// <summary>
		/// Base block reader. Subclasses change behaviour only through its virtual hooks:
		/// ParseProperty, TrySetProperty, TrySetNonProperty, GetSubInfoParserAndDataRow,
		/// AdjustInfoRow and AddInfoRow. One instance is reused for every block of its kind.
		/// </summary>
		protected class InfoParser
		{
			private InfoFileParser _Owner;

			public InfoParser(InfoFileParser owner)
			{
				_Owner = owner;
			}

			/// <summary>
			/// Per-call state, valid only while Read runs; the finally block clears it.
			/// </summary>
			protected ModelDataSet _DataSet;
			protected DataRow _DataRow;

			/// <summary>
			/// Called just after the block's opening line has been consumed. It returns after
			/// consuming the matching closing line. With a null dataRow, as the set parsers are
			/// called, nothing is committed, and property lines are reported as bad lines because
			/// TrySetProperty has no row.
			/// </summary>
			public virtual void Read(LineStreamReader reader, ModelDataSet dataSet, DataRow dataRow = null)
			{
				if (reader == null)
				{
					throw new ArgumentNullException("reader");
				}

				if (reader == null)
				{
					throw new ArgumentNullException("dataSet");
				}

				try
				{
					// Stored in fields so the hooks, which receive only the line, can reach the
					// dataset and the current row.
					_DataSet = dataSet;
					_DataRow = dataRow;
					while ((!reader.EndOfStream))
					{
						string line = reader.ReadLine();
						string trimmedLine = line.Trim();
						if (!string.IsNullOrEmpty(trimmedLine))
						{
							// For a block with a row, the row is completed and committed before
							// returning; the commit order is AdjustInfoRow, then AddInfoRow.
							if (IsInfoEndLine(line))
							{
								if (_DataRow != null)
								{
									AdjustInfoRow();
									AddInfoRow();
								}
								else
								{
									return;
								}
								break;
							}
							else
							{
								string propertyName = string.Empty;
								string propertyValue = string.Empty;
								// A line that parses as a property is never tried as a nested
								// block. If its column is unknown or its value does not convert,
								// it falls through to the bad-line log.
								if (ParseProperty(line, ref propertyName, ref propertyValue))
								{
									if (TrySetProperty(propertyName, propertyValue))
									{
										continue;
									}
								}
								else if (TrySetNonProperty(reader, line))
								{
									continue;
								}

								if (IgnoreBadLineTrace)
								{
									// Reached only when neither a property nor a nested block
									// accepted the line.
									EventLog.WriteLog(NordaTec.Components.ModelDef.Properties.Resources.EventLog_IgnoreBadLine, reader.FilePath, reader.LineCount);
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					// An exception ends this block's read without being reported. Clearing the
					// fields here lets the same instance read the next block.
					_DataRow = null;
					_DataSet = null;
				}
			}

			/// <summary>
			/// "}" closes a block, while "Block {" and the quoted value "Name \"a}\"" do not: a
			/// line counts as a closing line only if it has a "}", no "{" and no double quote.
			/// </summary>
			protected virtual bool IsInfoEndLine(string line)
			{
				if (!(string.IsNullOrEmpty(line)))
				{
					int startPos = line.IndexOf(KEYWORD_STARTELEMENT);
					int endPos = line.IndexOf(KEYWORD_ENDELEMENT);
					if ((startPos < 0) && (endPos > -1) && (!line.Contains(TEXT_DOUBLEQUOTATION)))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// The name is the text before the first tab, and it must be at least one character.
			/// For "Name\t\t\"Gain\"" the name is "Name", and the value is "\"Gain\"" after
			/// trimming tabs and spaces; that value is then passed through
			/// CommonUtil.TrimDoubleQuotation. A line with no tab returns false.
			/// </summary>
			protected virtual bool ParseProperty(string line, ref string name, ref string value)
			{
				if (string.IsNullOrEmpty(line))
				{
					return false;
				}

				string trimmedLine = line.Trim();

				int index = trimmedLine.IndexOf('\t');
				if (index < 1)
				{
					return false;
				}

				name = trimmedLine.Substring(0, index);
				value = trimmedLine.Substring(name.Length);

				// Maps the MdlRefInfofile key onto the MdlRefFile column, so both spellings fill
				// the same column.
				if (name == COLUMN_MDLREFINFOFILE)
				{
					name = COLUMN_MDLREFFILE;
				}

				value = value.Trim('\t', ' ');
				value = CommonUtil.TrimDoubleQuotation(value);

				return true;
			}

			/// <summary>
			/// Sets the value only if the current row's table has a column with exactly that name.
			/// Conversion errors, such as "abc" into an int column, return false instead of
			/// throwing.
			/// </summary>
			protected virtual bool TrySetProperty(string name, string value)
			{
				try
				{
					if (_DataRow == null)
					{
						return false;
					}

					if (string.IsNullOrEmpty(name))
					{
						return false;
					}

					DataTable table = _DataRow.Table;
					if (table == null)
					{
						return false;
					}
			
					if (!(table.Columns.Contains(name)))
					{
						return false;
					}

					Type dataType = table.Columns[name].DataType;
					if (dataType.Equals(typeof(string)))
					{
						_DataRow[name] = value;
					}
					else
					{
						// Non-string columns go through Convert.ChangeType, which uses the current
						// culture.
						_DataRow[name] = Convert.ChangeType(value, dataType);
					}

					return true;
				}
				catch (OutOfMemoryException)
				{
					// Out-of-memory is the only exception allowed through.
					throw;
				}
				catch (Exception)
				{
				}

				return false;
			}

			/// <summary>
			/// Returns true only when a sub-parser was chosen. That parser consumes the whole
			/// nested block, including its closing line, before control returns to this loop.
			/// </summary>
			protected virtual bool TrySetNonProperty(LineStreamReader reader, string line)
			{
				try
				{
					InfoParser parser = null;
					DataRow dataRow = null;
					GetSubInfoParserAndDataRow(line, ref parser, ref dataRow);
					if (parser != null)
					{
						parser.Read(reader, _DataSet, dataRow);
						return true;
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception)
				{
				}

				return false;
			}

			/// <summary>
			/// The base parser has no nested blocks. Subclasses set parser, and usually a new
			/// detached row, when the line opens a block they handle.
			/// </summary>
			protected virtual void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
			}

			/// <summary>
			/// Hook that runs just before the row is committed; it can fill or fix values.
			/// </summary>
			protected virtual void AdjustInfoRow()
			{
			}

			/// <summary>
			/// The row came from a NewXRow call, so it is detached until this point; it is added to
			/// its own table.
			/// </summary>
			protected virtual void AddInfoRow()
			{
				_DataRow.Table.Rows.Add(_DataRow);
			}


			protected virtual InfoFileParser Owner
			{
				get
				{
					return _Owner;
				}
			}

			protected virtual InfoParser SharedInstance
			{
				get
				{
					return _Owner.SharedInstance;
				}
			}

			protected virtual bool IgnoreBadLineTrace
			{
				get
				{
					return _Owner.IgnoreBadLineTrace;
				}
			}
		}
		#endregion

		#region Protected Class InfoFileHeaderParser

		/// <summary>
		/// Skips the Header block. Every line inside it is accepted and discarded without logging.
		/// Because it runs with a null row, the closing brace just returns.
		/// </summary>
		protected class InfoFileHeaderParser : InfoParser
		{
			public InfoFileHeaderParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override bool TrySetProperty(string name, string value)
			{
				return true;
			}

			protected override bool TrySetNonProperty(LineStreamReader reader, string line)
			{
				return true;
			}
		}
		#endregion

		#region Protected Class SubsystemInfoSetParser

		/// <summary>
		/// Each "SubSystem {" block becomes a SubSystemRow filled and committed by the shared
		/// generic parser.
		/// </summary>
		protected class SubsystemInfoSetParser : InfoParser
		{
			public SubsystemInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_SUBSYSTEM))
				{
					ModelDataSet.SubSystemRow newRow = _DataSet.SubSystem.NewSubSystemRow();

					parser = SharedInstance;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class SystemInfoSetParser

		/// <summary>
		/// Each "System {" block gets a new SystemRow, read by one reused SystemInfoParser.
		/// </summary>
		protected class SystemInfoSetParser : InfoParser
		{
			protected SystemInfoParser _SystemInfoParser;

			public SystemInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
				_SystemInfoParser = new SystemInfoParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_SYSTEM))
				{
					ModelDataSet.SystemRow newRow = _DataSet.System.NewSystemRow();

					parser = _SystemInfoParser;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class SystemInfoParser

		/// <summary>
		/// Reads one System block and sends each nested "Block {" block to BlockInfoParser.
		/// </summary>
		protected class SystemInfoParser : InfoParser
		{
			protected BlockInfoParser _BlockInfoParser;

			public SystemInfoParser(InfoFileParser owner)
				: base(owner)
			{
				_BlockInfoParser = new BlockInfoParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_BLOCK))
				{
					ModelDataSet.BlockRow newRow = _DataSet.Block.NewBlockRow();

					ModelDataSet.SystemRow systemRow = _DataRow as ModelDataSet.SystemRow;
					// The system's Index is read when the Block line is reached, so only an Index
					// line that comes earlier in the System block is seen.
					newRow.SysIdx = systemRow.Index;

					parser = _BlockInfoParser;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class BlockInfoParser

		/// <summary>
		/// Generic row reader that rewrites block names.
		/// </summary>
		protected class BlockInfoParser : InfoParser
		{
			public BlockInfoParser(InfoFileParser owner)
				: base(owner)
			{
			}

		     protected override bool ParseProperty(string line, ref string name, ref string value)
			{
				bool result = base.ParseProperty(line, ref name, ref value);

				if (name == COLUMN_NAME)
				{
					// For example, "Sub//Gain" is stored as "Sub/Gain".
					value = value.Replace(REPLACEDSUBSYSTEMDELIMITEROFBLOCKNAME, SUBSYSTEMDELIMITER);
				}

				return result;
			}
		}
		#endregion

		#region Protected Class DataInfoParser

		/// <summary>
		/// Shared base for Parameter and Signal blocks. Nested SimDataObj blocks write into the
		/// same row, and a placeholder Index of -1 is replaced with a running count.
		/// </summary>
		protected class DataInfoParser : InfoParser
		{
			protected SimDataObjParser _SimDataObjParser;
			/// <summary>
			/// Counts rows this instance has committed. It is never reset, so it keeps counting
			/// across sections and across files read by the same InfoFileParser.
			/// </summary>
			protected int _Index;

			public DataInfoParser(InfoFileParser owner)
				: base(owner)
			{
				_SimDataObjParser = new SimDataObjParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_SIMDATAOBJ))
				{
					parser = _SimDataObjParser;
					dataRow = _DataRow;
				}
			}

			protected override void AdjustInfoRow()
			{
				base.AdjustInfoRow();

				DataTable table = _DataRow.Table;

				int nIndex = 0;
				// If the Index column holds -1, it is set to the number of rows committed before
				// this one. For example, the third row committed gets "2". Missing, unparsable or
				// other values are left as they are.
				if (table.Columns.Contains(COLUMN_INDEX) && (int.TryParse(_DataRow[COLUMN_INDEX].ToString(), out nIndex)) && (nIndex == -1))
				{
					TrySetProperty(COLUMN_INDEX, _Index.ToString());
				}
			}

			protected override void AddInfoRow()
			{
				base.AddInfoRow();
				_Index++;
			}
		}
		#endregion

		#region Protected Class SimDataObjParser

		/// <summary>
		/// Reads a SimDataObj block into its parent's row.
		/// </summary>
		protected class SimDataObjParser : InfoParser
		{
			public SimDataObjParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override bool TrySetProperty(string name, string value)
			{
				// DataType inside SimDataObj is discarded, so it cannot overwrite the parent's
				// DataType. Every other pair is reported as accepted even if no column matched, so
				// none of them is logged as a bad line.
				if (name == COLUMN_DATATYPE)
				{
					return true;
				}

				base.TrySetProperty(name, value);
				return true;
			}

			/// <summary>
			/// The parent parser commits the row, so nothing is added here.
			/// </summary>
			protected override void AddInfoRow()
			{
			}
		}
		#endregion

		#region Protected Class ParameterInfoSetParser

		/// <summary>
		/// "Parameter {" blocks go to ParameterInfoParser; "MdlRefParameters {" blocks are read by
		/// the shared parser into MdlRefParameterRow. Neither keyword is a substring of the other.
		/// </summary>
		protected class ParameterInfoSetParser : InfoParser
		{
			protected ParameterInfoParser _ParameterInfoParser;

			public ParameterInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
				_ParameterInfoParser = new ParameterInfoParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_PARAMETER))
				{
					ModelDataSet.ParameterRow newRow = _DataSet.Parameter.NewParameterRow();

					parser = _ParameterInfoParser;
					dataRow = newRow;
				}
				else if (line.Contains(KEYWORD_MDLREFPARAMETERS))
				{
					ModelDataSet.MdlRefParameterRow newRow = _DataSet.MdlRefParameter.NewMdlRefParameterRow();

					parser = SharedInstance;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class ParameterInfoParser

		protected class ParameterInfoParser : DataInfoParser
		{
			public ParameterInfoParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override void AdjustInfoRow()
			{
				base.AdjustInfoRow();

				ModelDataSet.ParameterRow row = _DataRow as ModelDataSet.ParameterRow;
				if (row != null)
				{
					// Runs before the commit, so the owner's Source replaces any Source value read
					// from the block.
					row.Source = Owner.Source;
				}
			}

		}
		#endregion

		#region Protected Class SignalInfoSetParser

		/// <summary>
		/// "Signal {" blocks go to SignalInfoParser; "MdlRefSignals {" blocks are read by the
		/// shared parser into MdlRefSignalRow.
		/// </summary>
		protected class SignalInfoSetParser : InfoParser
		{
			protected SignalInfoParser _SignalInfoParser;

			public SignalInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
				_SignalInfoParser = new SignalInfoParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_SIGNAL))
				{
					ModelDataSet.SignalRow newRow = _DataSet.Signal.NewSignalRow();

					parser = _SignalInfoParser;
					dataRow = newRow;
				}
				else if (line.Contains(KEYWORD_MDLREFSIGNALS))
				{
					ModelDataSet.MdlRefSignalRow newRow = _DataSet.MdlRefSignal.NewMdlRefSignalRow();

					parser = SharedInstance;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class SignalInfoParser

		protected class SignalInfoParser : DataInfoParser
		{
			public SignalInfoParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override void AddInfoRow()
			{
				base.AddInfoRow();

				// After the signal is added, the block that ModelDataSetUtil.GetBlockRow finds for
				// it has its SignalCount raised by one. If no block is found, nothing changes.
				ModelDataSet.BlockRow blockRow = ModelDataSetUtil.GetBlockRow(_DataRow, _DataSet.Block);
				if (blockRow != null)
				{
					blockRow.SignalCount += 1;
				}
			}

			protected override void AdjustInfoRow()
			{
				base.AdjustInfoRow();

				ModelDataSet.SignalRow signalRow = _DataRow as ModelDataSet.SignalRow;
				if (signalRow != null)
				{
					// The owner's Source overrides any Source value read from the file.
					signalRow.Source = Owner.Source;
				}

			}
		}
		#endregion

		#region Protected Class EnumInfoSetParser

		/// <summary>
		/// Each "Enum {" block gets a new EnumRow, read by EnumInfoParser, which commits it.
		/// </summary>
		protected class EnumInfoSetParser : InfoParser
		{
			protected EnumInfoParser _EnumInfoParser;

			public EnumInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
				_EnumInfoParser = new EnumInfoParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_ENUM))
				{
					ModelDataSet.EnumRow newRow = _DataSet.Enum.NewEnumRow();

					parser = _EnumInfoParser;
					dataRow = newRow;
				}
			}

			protected override void AddInfoRow()
			{
			}
		}
		#endregion

		#region Protected Class EnumInfoParser

		protected class EnumInfoParser : InfoParser
		{
			public EnumInfoParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_VALUES))
				{
					ModelDataSet.EnumRow enumRow = _DataRow as ModelDataSet.EnumRow;
					// A new values parser is made for each Values block, starting ValueIdx at 0.
					// The enum's Index must already have been read. The null row means this Values
					// block adds no row when it closes.
					parser = new EnumValuesInfoParser(Owner, enumRow.Index);
					dataRow = null;
				}
			}

			/// <summary>
			/// The enum row is added to the Enum table when its block closes.
			/// </summary>
			protected override void AddInfoRow()
			{
				base.AddInfoRow();
			}
		}
		#endregion

		#region Protected Class EnumValuesInfoParser

		/// <summary>
		/// Turns each "name&lt;tab&gt;integer" line of a Values block into an EnumValueRow tied to
		/// one enum.
		/// </summary>
		protected class EnumValuesInfoParser : InfoParser
		{
			private int _EnumIdx;
			private int _ValueIdx;

			public EnumValuesInfoParser(InfoFileParser owner, int enumIdx)
				: base(owner)
			{
				_EnumIdx = enumIdx;
				_ValueIdx = 0;
			}

			/// <summary>
			/// Lines are taken in file order. "Red\t0" then "Green\t5" give ValueIdx 0 and 1 with
			/// Value 0 and 5. A value that is not an integer returns false and is logged as a bad
			/// line.
			/// </summary>
			protected override bool TrySetProperty(string name, string value)
			{
				int intValue = -1;
				if (int.TryParse(value, out intValue))
				{
					ModelDataSet.EnumValueRow newRow = _DataSet.EnumValue.NewEnumValueRow();
					newRow.EnumIdx = _EnumIdx;
					newRow.ValueIdx = _ValueIdx;
					newRow.Name = name;
					newRow.Value = intValue;
					_DataSet.EnumValue.Rows.Add(newRow);

					_ValueIdx++;

					return true;
				}

				return false;
			}

			protected override void AddInfoRow()
			{
			}
		}
		#endregion

		#region Protected Class BusObjInfoSetParser

		/// <summary>
		/// Each "BusObject {" block gets a new BusObjectRow, read by one reused BusObjInfoParser.
		/// </summary>
		protected class BusObjInfoSetParser : InfoParser
		{
			private BusObjInfoParser _BusObjInfoParser;

			public BusObjInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
				_BusObjInfoParser = new BusObjInfoParser(owner);
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_BUSOBJECT))
				{
					ModelDataSet.BusObjectRow newRow = _DataSet.BusObject.NewBusObjectRow();

					parser = _BusObjInfoParser;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class BusObjInfoParser

		protected class BusObjInfoParser : InfoParser
		{
			public BusObjInfoParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_ELEMENTS))
				{
					ModelDataSet.BusElementRow newRow = _DataSet.BusElement.NewBusElementRow();

					ModelDataSet.BusObjectRow busObjRow = _DataRow as ModelDataSet.BusObjectRow;
					// Each Elements block becomes a BusElementRow linked to the bus object by its
					// Index. That Index must appear before the Elements blocks.
					newRow.BusObjectIdx = busObjRow.Index;

					parser = SharedInstance;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Protected Class FixedPointInfoSetParser

		/// <summary>
		/// Each "FixedPoint {" block becomes a FixedPointRow filled and committed by the shared
		/// generic parser.
		/// </summary>
		protected class FixedPointInfoSetParser : InfoParser
		{
			public FixedPointInfoSetParser(InfoFileParser owner)
				: base(owner)
			{
			}

			protected override void GetSubInfoParserAndDataRow(string line, ref InfoParser parser, ref DataRow dataRow)
			{
				if (line.Contains(KEYWORD_FIXEDPOINT))
				{
					ModelDataSet.FixedPointRow newRow = _DataSet.FixedPoint.NewFixedPointRow();

					parser = SharedInstance;
					dataRow = newRow;
				}
			}
		}
		#endregion

		#region Proctected Class LineStreamReader

		/// <summary>
		/// StreamReader that remembers its path and counts lines, so errors and log entries can
		/// give a file position.
		/// </summary>
		protected class LineStreamReader : StreamReader
		{
		    private string _FilePath = string.Empty;

		    private int _LineCount = 0;

			public LineStreamReader(string path)
				: base(path)
			{
				_FilePath = path;
			}

			public LineStreamReader(string path, bool detectEncodingFromByteOrderMarks)
				: base(path, detectEncodingFromByteOrderMarks)
			{
				_FilePath = path;
			}

			public LineStreamReader(string path, Encoding encoding)
				: base(path, encoding)
			{
				_FilePath = path;
			}

			public LineStreamReader(string path, Encoding encoding, bool detectEncodingFromByteOrderMarks)
				: base(path, encoding, detectEncodingFromByteOrderMarks)
			{
			    _FilePath = path;
			}

			public string FilePath
			{
			    get
			    {
			        return _FilePath;
			    }
			}

			public int LineCount
			{
			    get
			    {
			        return _LineCount;
			    }
			}

			public override string ReadLine()
			{
				// The count goes up before the read, so after reading the first line LineCount is
				// 1.
				_LineCount++;
				return base.ReadLine();
			}

			private new int Read()
			{
				return base.Read();
			}

			private new int Read(char[] buffer, int index, int count)
			{
				return base.Read(buffer, index, count);
			}

			private new int ReadBlock(char[] buffer, int index, int count)
			{
				return base.ReadBlock(buffer, index, count);
			}

			private new string ReadToEnd()
			{
				return base.ReadToEnd();
			}
		}
		#endregion

		#region IDisposable Support

		private bool disposedValue = false; // 重複する呼び出しを検出するには
		#endregion
	}
}

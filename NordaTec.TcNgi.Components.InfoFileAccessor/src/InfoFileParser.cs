/*
 * Converts between a model information text file, read and written with code page 932 (Shift_JIS),
 * and a ModelInfoDataSet. Write walks the dataset's tables in a fixed order and emits nested
 * keyword blocks such as "System {" ... "}", with one tab-separated name/value pair per line,
 * indented two spaces per level. Read scans the file for block keywords and passes the same
 * StreamReader to a parser object for that kind of block. Each parser consumes lines up to its
 * closing brace and fills a new DataRow by column name. It may hand nested blocks (block, enum
 * value, bus element) to a child parser that reads from the same stream. Parsers are created once
 * per Read and reused, so counters and flags they hold carry over between blocks of the same kind,
 * and signal parsing depends on block rows from earlier System blocks already being in the
 * dataset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace NordaTec.TcNgi.Components.InfoFileAccessor
{
    #region InfoFileParser

    /// <summary>
    /// モデル情報ファイルを解析し、モデルに関する情報を読み書きするクラス
    /// </summary>
    /// <remarks></remarks>
    internal class InfoFileParser
    {

        #region Constructor

        /// <summary>
        /// 新しいモデル情報ファイル解析クラスのインスタンスを初期化する
        /// </summary>
        /// <remarks></remarks>
        public InfoFileParser()
        { }

        #endregion

        #region Define Constant

        /// <summary>
        /// 各情報行の開始を示すキーワード
        /// </summary>
        /// <remarks>
        /// モデル情報ファイルの書式情報として次のようになっている<br />
        /// キーワード{<br />
        ///   情報の属性名(Tab)情報の値<br />
        /// }
        /// </remarks>
        private const string Keyword_Header = "Header {";
        /// <summary>
        /// モデル情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_ModelInfo = "Model_Info {";
        /// <summary>
        /// サブシステム情報の領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_SubsystemInfo = "SubSystem_Info {";
        /// <summary>
        /// サブシステム情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_Subsystem = "SubSystem {";
        /// <summary>
        /// システム情報の領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_SystemInfo = "System_Info {";
        /// <summary>
        /// システム情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_System = "System {";
        /// <summary>
        /// ブロック情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_BlockInfo = "Block {";
        /// <summary>
        /// ブロックIO信号情報の領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_BlockIOInfo = "BlockIO_Info {";
        /// <summary>
        /// ブロック信号情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_SignalInfo = "Signal {";
        /// <summary>
        /// パラメータ情報の領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_ParametersInfo = "Parameters_Info {";
        /// <summary>
        /// パラメータ情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_ParameterInfo = "Parameter {";
        /// <summary>
        /// シミュレーションデータオブジェクト情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_SimDataObjInfo = "SimDataObj {";
        /// <summary>
        /// モデル参照信号情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_MdlRefSignals = "MdlRefSignals {";
        /// <summary>
        ///  モデル参照パラメータ情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_MdlRefParameters = "MdlRefParameters {";
        /// <summary>
        /// 列挙体情報の領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_EnumInfo = "Enum_Info {";
        /// <summary>
        /// 列挙体情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_Enum = "Enum {";
        /// <summary>
        /// 列挙体の値情報領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_EnumValues = "Values {";
        /// <summary>
        /// 固定小数点情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_FixedPointInfo = "FixedPoint {";
        /// <summary>
        /// BUSオブジェクト情報の領域を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_BusObjInfo = "BusObject {";
        /// <summary>
        /// BUSを構成する各信号の情報行を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_BusElement = "Elements {";
        /// <summary>
        /// データ情報の開始を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_StartInfo = "{";
        /// <summary>
        /// データ情報の終了を示すキーワード
        /// </summary>
        /// <remarks>
        /// 詳しくは、Keyword_Headerを参照せよ
        /// </remarks>
        private const string Keyword_EndInfo = "}";
        /// <summary>
        /// 文字列を示すテキスト
        /// </summary>
        private const string Text_DoubleQuotation = "\"";
        /// <summary>
        /// DataSet/DataTableにおける名前を示すデータカラム名
        /// </summary>
        private const string Column_Name = "Name";
        /// <summary>
        /// DataSet/DataTableにおける信号のデータタイプを示すデータカラム名
        /// </summary>
        private const string Column_DataType = "DataType";
        /// <summary>
        /// ブロック名における置換元デリミタ
        /// </summary>
        /// <remarks>
        /// ブロック名のデリミタが「//」で保存されている場合に、「/」に置換するために使用する
        /// </remarks>
        private const string ReplacedSubSystemDelimiterOfBlockName = "//";
        /// <summary>
        /// 置換後のブロック名におけるデリミタ
        /// </summary>
        private const string SubSystemDelimiter = "/";
        /// <summary>
        /// モデル情報ファイルの文字コードページ ID
        /// </summary>
        /// <remarks>
        /// モデル情報ファイルはShift_JIS(932)で読み書きする
        /// </remarks>
        private const Int32 CodePageID_SJIS = 932;
        /// <summary>
        /// DataSetオブジェクトにおける「ヘッダ」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_Header = "Header";
        /// <summary>
        /// DataSetオブジェクトにおける「モデル情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_ModelInfo = "ModelInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「サブシステム情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_SubSystemInfo = "SubSystemInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「システム情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_SystemInfo = "SystemInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「ブロック情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_BlockInfo = "BlockInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「信号情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_SignalInfo = "SignalInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「パラメータ情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_ParameterInfo = "ParameterInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「モデル参照信号情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_MdlRefSignal = "MdlRefSignal";
        /// <summary>
        /// DataSetオブジェクトにおける「列挙体情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_EnumInfo = "EnumInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「列挙体の値情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_EnumValue = "EnumValue";
        /// <summary>
        /// DataSetオブジェクトにおける「固定小数点情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_FixedPointInfo = "FixedPointInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「BUSオブジェクト情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_BusObjInfo = "BusObjInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「BUSオブジェクト内Busエレメント情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_BusElement = "BusElement";
        /// <summary>
        /// DataSetオブジェクトにおける「シミュレーションデータオブジェクト情報」テーブルに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string TableName_SimDataObjInfo = "SimDataObjInfo";
        /// <summary>
        /// DataSetオブジェクトにおける「配列インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_Index = "Index";
        /// <summary>
        /// DataSetオブジェクトにおける「データタイプ」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_DataType = "DataType";
        /// <summary>
        /// DataSetオブジェクトにおける「固定小数点インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_FixedPointIdx = "FixedPointIdx";
        /// <summary>
        /// DataSetオブジェクトにおける「ブロックリスト配列インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_BlkIdx = "BlkIdx";
        /// <summary>
        /// DataSetオブジェクトにおける「サブシステムリスト配列インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_SubSysIdx = "SubSysIdx";
        /// <summary>
        /// DataSetオブジェクトにおける「システムリスト配列インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_SysIdx = "SysIdx";
        /// <summary>
        /// DataSetオブジェクトにおける「識別子(変数)」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_Identifier = "Identifier";
        /// <summary>
        /// DataSetオブジェクトにおける「1D配列の要素数」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_ColSize = "ColSize";
        /// <summary>
        /// DataSetオブジェクトにおける「2D配列の行数」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_RowSize = "RowSize";
        /// <summary>
        /// DataSetオブジェクトにおける「参照元リスト配列インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_IDInSource = "IDInSource";
        /// <summary>
        /// DataSetオブジェクトにおける「パラメータワークスペース配列インデックス」カラムに与えられる名前
        /// </summary>
        /// <remarks></remarks>
        private const string ColumnName_MDIndex = "MDIndex";
        /// <summary>
        /// DataSetオブジェクトにおける「ブロック」リスト項目を示すデータカラム名
        /// </summary>
        /// <remarks></remarks>
        private const object Block = null;
        #endregion

        #region Data Write

        /// <summary>
        /// モデル情報データセットをモデル情報ファイルに書き出す
        /// </summary>
        internal bool Write(string in_filePath, ModelInfoDataSet in_dataSet)
        {
            bool ret = default(bool);
            // The file is overwritten because append is false, and it uses the same code page 932
            // as Read so both sides agree on bytes for non-ASCII text; on .NET Core and later,
            // that code page is only available after a code-pages encoding provider is registered,
            // otherwise GetEncoding throws.
            using (StreamWriter sw = new StreamWriter(in_filePath, false, Encoding.GetEncoding(CodePageID_SJIS)))
            {
                using (DataTable dtInfo = null)
                {
                    #region /*ヘッダー*/

                    var _with1 = dtInfo;
                    // Only the Header table is written in this section; every column of every row
                    // is written unquoted at level 1, so several header rows would all land inside
                    // one Header block.
                    _with1 = in_dataSet.Header;

                    // Each top-level section opens with its keyword at level 0 and closes with a
                    // bare brace followed by an empty line; Read skips blank lines, so the empty
                    // line only separates sections.
                    WriteKeyWord(sw, 0, Keyword_Header);
                    foreach (DataRow dr in _with1.Rows)
                    {
                        foreach (DataColumn dc in _with1.Columns)
                        {
                            string propName = dc.ColumnName;
                            string propValue = Conversions.ToString(dr[dc]);
                            WritePropertyNameValue(sw, 1, propName, propValue);
                        }
                    }

                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                    #region /*モデル情報*/

                    var _with2 = dtInfo;
                    // The model section uses the ModelInfo table's columns as property names, so
                    // renaming a column changes the name written to the file and the column Read
                    // must find.
                    _with2 = in_dataSet.ModelInfo;

                    WriteKeyWord(sw, 0, Keyword_ModelInfo);
                    foreach (DataRow dr in _with2.Rows)
                    {
                        foreach (DataColumn dc in _with2.Columns)
                        {
                            string propName = dc.ColumnName;
                            string propValue = Conversions.ToString(dr[dc]);
                            // 文字列として定義する項目はダブルクォーテーションで囲む
                            if ((Operators.CompareString(propName, Column_Name, false) == 0) | (Operators.CompareString(propName, "Version", false) == 0) | (Operators.CompareString(propName, "ModelVersion", false) == 0) | (Operators.CompareString(propName, "BuildDirSuffix", false) == 0))
                            {
                                // Only Name, Version, ModelVersion and BuildDirSuffix are quoted;
                                // the reader's TrimDoubleQuotation strips the outer quotes again,
                                // and the quotes also stop IsInfoEndLine from treating a value
                                // that contains a closing brace as the end of the block.
                                propValue = Text_DoubleQuotation + propValue + Text_DoubleQuotation;
                            }
                            WritePropertyNameValue(sw, 1, propName, propValue);
                        }
                    }

                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                    #region /*サブシステム情報*/

                    var _with3 = dtInfo;
                    _with3 = in_dataSet.SubSystemInfo;

                    WriteKeyWord(sw, 0, Keyword_SubsystemInfo);
                    foreach (DataRow dr in _with3.Rows)
                    {
                        // Each subsystem row becomes its own "SubSystem {" block at level 1; the
                        // surrounding "SubSystem_Info {" line matches no prefix in Read, so only
                        // these inner blocks are parsed back.
                        WriteKeyWord(sw, 1, Keyword_Subsystem);
                        foreach (DataColumn dc in _with3.Columns)
                        {
                            string propName = dc.ColumnName;
                            string propValue = Conversions.ToString(dr[dc]);
                            // NameReplaced、IDは出力しない
                            if (!((Operators.CompareString(propName, "NameReplaced", false) == 0) | (Operators.CompareString(propName, "ID", false) == 0)))
                            {
                                // String columns are quoted by type here, unlike the model
                                // section's fixed list of names; NameReplaced and ID are never
                                // written, so after a round trip they are not set from the file.
                                if (dc.DataType.Equals(typeof(string)))
                                {
                                    propValue = Text_DoubleQuotation + propValue + Text_DoubleQuotation;
                                }
                                WritePropertyNameValue(sw, 2, propName, propValue);
                            }
                        }
                        WriteKeyWord(sw, 1, Keyword_EndInfo);
                    }

                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                    #region /*システム情報*/

                    var _with4 = dtInfo;
                    _with4 = in_dataSet.SystemInfo;

                    WriteKeyWord(sw, 0, Keyword_SystemInfo);
                    foreach (DataRow dr in _with4.Rows)
                    {
                        // Each system row opens a System block at level 1 that holds the system's
                        // own columns first and then its Block children, so the system's Index
                        // precedes the blocks as cTALSATORSystemInfoParser needs when it links
                        // them.
                        WriteKeyWord(sw, 1, Keyword_System);
                        foreach (DataColumn dc in _with4.Columns)
                        {
                            string propName = dc.ColumnName;
                            string propValue = Conversions.ToString(dr[dc]);
                            if (dc.DataType.Equals(typeof(string)))
                            {
                                propValue = Text_DoubleQuotation + propValue + Text_DoubleQuotation;
                            }
                            WritePropertyNameValue(sw, 2, propName, propValue);
                        }

                        // writeTable only supplies the column list for block output; the block
                        // rows themselves come from the relation below.
                        var writeTable = in_dataSet.BlockInfo;

                        #region / ブロック情報 /

                        // GetChildRows returns the BlockInfo rows related to this system row
                        // through the SystemInfo_BlockInfo relation, so a block row linked to no
                        // system row is not written anywhere.
                        DataRow[] rows = dr.GetChildRows("SystemInfo_BlockInfo");
                        for (int i = 0, loopTo = rows.Length - 1; i <= loopTo; i++)
                        {
                            var blockRow = rows[i];
                            var _with5 = writeTable;

                            WriteKeyWord(sw, 2, Keyword_BlockInfo);
                            foreach (DataColumn dc in _with5.Columns)
                            {
                                string propName = dc.ColumnName;
                                string propValue = Conversions.ToString(blockRow[dc]);

                                // ブロック項目のうち、リビルドで使わない項目は出力しない
                                if (!((Operators.CompareString(propName, ColumnName_SysIdx, false) == 0) | (Operators.CompareString(propName, "MdlRefInfofile", false) == 0) | (Operators.CompareString(propName, "SignalInfoCount", false) == 0)))
                                {
                                    // SysIdx can be left out because cTALSATORSystemInfoParser
                                    // copies the enclosing system's Index into each block row on
                                    // reading, and SignalInfoCount is rebuilt by
                                    // cTALSATORSignalInfoParser counting signal blocks; the
                                    // remaining string columns are quoted by type.
                                    if (dc.DataType.Equals(typeof(string)))
                                    {
                                        propValue = Text_DoubleQuotation + propValue + Text_DoubleQuotation;
                                    }
                                    // Block properties sit at level 3, six spaces deep, inside the
                                    // Block keyword at level 2.
                                    WritePropertyNameValue(sw, 3, propName, propValue);
                                }
                            }

                            WriteKeyWord(sw, 2, Keyword_EndInfo);
                        }

                        #endregion

                        WriteKeyWord(sw, 1, Keyword_EndInfo);
                    }

                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                    #region /*信号情報*/

                    var _with6 = dtInfo;
                    _with6 = in_dataSet.SignalInfo;

                    // Signals are written under "BlockIO_Info {", which Read ignores as a prefix;
                    // each row becomes an inner "Signal {" block that Read does match.
                    WriteKeyWord(sw, 0, Keyword_BlockIOInfo);
                    foreach (DataRow dr in _with6.Rows)
                    {
                        WriteKeyWord(sw, 1, Keyword_SignalInfo);
                        foreach (DataColumn dc in _with6.Columns)
                        {
                            string propName = dc.ColumnName;
                            string propValue = Conversions.ToString(dr[dc]);
                            var dataType = dc.DataType;
                            bool isSigLabel = Operators.CompareString(propName, "SigLabel", false) == 0;
                            bool isIdentifier = Operators.CompareString(propName, ColumnName_Identifier, false) == 0;
                            // Only SigLabel and Identifier are quoted; any other bare value
                            // containing a closing brace and no opening brace would be read back
                            // as the end of the signal block.
                            if (isSigLabel | isIdentifier)
                            {
                                propValue = Text_DoubleQuotation + propValue + Text_DoubleQuotation;
                            }
                            WritePropertyNameValue(sw, 2, propName, propValue);
                        }

                        #region /*シミュレーションデータオブジェクト情報*/

                        string OutObjName = null;
                        string OutValue = null;
                        // A nested SimDataObj block follows the signal's columns; on reading,
                        // cTALSATORDataInfoParser does not treat its closing brace as the end of
                        // the signal and ignores any DataType line inside it.
                        WriteKeyWord(sw, 2, Keyword_SimDataObjInfo);

                        // SimDataObjInfo IsSimDataObj
                        OutObjName = _with6.Columns["IsSimDataObj"].ColumnName;
                        OutValue = Conversions.ToString(dr["IsSimDataObj"]);
                        WritePropertyNameValue(sw, 3, OutObjName, OutValue);

                        // StorageClass is written only when the IsSimDataObj text is exactly "1";
                        // for any other text the nested block holds IsSimDataObj alone.
                        if (Operators.CompareString(OutValue, "1", false) == 0)
                        {
                            // SimDataObjInfo StorageClass
                            OutObjName = _with6.Columns["StorageClass"].ColumnName;
                            OutValue = Conversions.ToString(dr["StorageClass"]);
                            WritePropertyNameValue(sw, 3, OutObjName, OutValue);
                        }

                        WriteKeyWord(sw, 2, Keyword_EndInfo);

                        #endregion

                        WriteKeyWord(sw, 1, Keyword_EndInfo);
                    }

                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                    #region /*パラメータ情報*/

                    var _with7 = dtInfo;
                    _with7 = in_dataSet.ParameterInfo;

                    // Parameters are written under "Parameters_Info {", which does not start with
                    // "Parameter {" because the next character is 's', so Read only matches the
                    // inner per-row blocks.
                    WriteKeyWord(sw, 0, Keyword_ParametersInfo);
                    foreach (DataRow dr in _with7.Rows)
                    {
                        WriteKeyWord(sw, 1, Keyword_ParameterInfo);
                        foreach (DataColumn dc in _with7.Columns)
                        {
                            string propName = dc.ColumnName;
                            string propValue = Conversions.ToString(dr[dc]);

                            // IsSimDataObj and StorageClass are moved into the nested SimDataObj
                            // block below and MDIndex is not written at all; Name and Identifier
                            // are the only quoted parameter values.
                            if (!((Operators.CompareString(propName, "IsSimDataObj", false) == 0) | (Operators.CompareString(propName, "StorageClass", false) == 0) | (Operators.CompareString(propName, ColumnName_MDIndex, false) == 0)))
                            {
                                if ((Operators.CompareString(propName, Column_Name, false) == 0) | (Operators.CompareString(propName, ColumnName_Identifier, false) == 0))
                                {
                                    propValue = Text_DoubleQuotation + propValue + Text_DoubleQuotation;
                                }
                                WritePropertyNameValue(sw, 2, propName, propValue);
                            }
                        }

                        #region /*シミュレーションデータオブジェクト情報*/

                        string OutObjName = null;
                        string OutValue = null;

                        WriteKeyWord(sw, 2, Keyword_SimDataObjInfo);

                        // SimDataObjInfo IsSimDataObj
                        OutObjName = _with7.Columns["IsSimDataObj"].ColumnName;
                        OutValue = Conversions.ToString(dr["IsSimDataObj"]);
                        WritePropertyNameValue(sw, 3, OutObjName, OutValue);

                        // Same rule as for signals: StorageClass is emitted only for the text "1".
                        if (Operators.CompareString(OutValue, "1", false) == 0)
                        {
                            // SimDataObjInfo StorageClass
                            OutObjName = _with7.Columns["StorageClass"].ColumnName;
                            OutValue = Conversions.ToString(dr["StorageClass"]);
                            WritePropertyNameValue(sw, 3, OutObjName, OutValue);
                        }

                        WriteKeyWord(sw, 2, Keyword_EndInfo);

                        #endregion

                        WriteKeyWord(sw, 1, Keyword_EndInfo);
                    }

                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                    #region /*列挙体情報*/

                    var _with8 = dtInfo;
                    _with8 = in_dataSet.EnumInfo;

                    // Each enum is written as Index, TypeName, a nested Values block and
                    // DefaultIdx, in that order; the reader needs Index before Values because it
                    // copies the Index into each value row when the Values line appears.
                    WriteKeyWord(sw, 0, Keyword_EnumInfo);
                    foreach (DataRow dr in _with8.Rows)
                    {
                        string OutObjName = null;
                        string OutValue = null;

                        WriteKeyWord(sw, 1, Keyword_Enum);
                        OutObjName = _with8.Columns[ColumnName_Index].ColumnName;
                        OutValue = Conversions.ToString(dr[ColumnName_Index]);
                        // int.Parse throws on an Index that is not an integer, which ends the
                        // write with the file only partly written; the using block still closes
                        // the writer.
                        int index = int.Parse(OutValue);
                        WritePropertyNameValue(sw, 2, OutObjName, OutValue);
                        OutObjName = _with8.Columns["TypeName"].ColumnName;
                        OutValue = Conversions.ToString(dr["TypeName"]);
                        WritePropertyNameValue(sw, 2, OutObjName, OutValue);

                        WriteKeyWord(sw, 2, Keyword_EnumValues);
                        using (DataTable dtValues = null)
                        {
                            var _with9 = dtValues;

                            _with9 = in_dataSet.EnumValue;
                            // The whole EnumValue table is scanned for each enum and rows are
                            // matched on EnumInfoIdx with VB's loose object comparison, so a value
                            // row holding 2 matches an enum whose Index is 2; output follows the
                            // table's row order, not ValueIdx.
                            foreach (DataRow row in _with9.Rows)
                            {
                                if (Operators.ConditionalCompareObjectEqual(index, row["EnumInfoIdx"], false))
                                {
                                    OutObjName = Conversions.ToString(row[Column_Name]);
                                    OutValue = Conversions.ToString(row["Value"]);
                                    // Value lines use level 4 while their Values keyword sits at
                                    // level 2; Read trims every line, so indentation does not
                                    // affect parsing.
                                    WritePropertyNameValue(sw, 4, OutObjName, OutValue);
                                }
                            }
                        }
                        WriteKeyWord(sw, 2, Keyword_EndInfo);
                        // DefaultIdx comes after the Values block closes; cTALSATOREnumInfoParser
                        // resumes its own loop once the value parser returns and stores it on the
                        // enum row.
                        OutObjName = _with8.Columns["DefaultIdx"].ColumnName;
                        OutValue = Conversions.ToString(dr["DefaultIdx"]);
                        WritePropertyNameValue(sw, 2, OutObjName, OutValue);
                        WriteKeyWord(sw, 1, Keyword_EndInfo);
                    }
                    WriteKeyWord(sw, 0, Keyword_EndInfo);
                    WriteKeyWord(sw, 0, "");

                    #endregion

                }
            }
            return ret;
        }

        /// <summary>
        /// モデル情報ファイルにキーワードを書き込む
        /// </summary>
        /// <param name="in_sw">
        /// キーワードの書き込みに使われるストリーム
        /// </param>
        /// <param name="in_level">
        /// 出力行のレベル
        /// </param>
        /// <param name="in_keyword">
        /// 書き込むキーワード
        /// </param>
        /// <remarks></remarks>
        private void WriteKeyWord(StreamWriter in_sw, int in_level, string in_keyword)
        {
            // Keyword lines hold no tab, so GetPropertyNameValue rejects them on reading; an empty
            // keyword gives a line of indentation only, which Read skips as blank.
            in_sw.WriteLine(GetIndent(in_level) + in_keyword);
        }

        /// <summary>
        /// モデル情報ファイルに属性名と属性値を書き込む
        /// </summary>
        /// <param name="in_sw">
        /// 属性名と属性値の書き込みに使われるストリーム
        /// </param>
        /// <param name="in_level">
        /// 出力行のレベル
        /// </param>
        /// <param name="in_name">
        /// 書き込む属性値の名前
        /// </param>
        /// <param name="in_value">
        /// 書き込む属性値
        /// </param>
        /// <remarks></remarks>
        private void WritePropertyNameValue(StreamWriter in_sw, int in_level, string in_name, string in_value)
        {
            // Two tabs separate name and value; the reader splits at the first tab and trims the
            // remaining tabs and spaces, so "  Name\t\t\"A\"" reads back as name Name and value A.
            in_sw.WriteLine(GetIndent(in_level) + in_name + "\t\t" + in_value);
        }

        /// <summary>
        /// モデル情報ファイルのインデントを生成する
        /// </summary>
        /// <param name="in_level">
        /// 出力行のレベル
        /// </param>
        /// <returns>
        /// モデル情報ファイルにおける指定レベルのインデント
        /// </returns>
        /// <remarks></remarks>
        private string GetIndent(int in_level)
        {
            string indent = "";
            int idx = 0;
            // Two spaces per level, for example level 3 gives six spaces; a level of zero or less
            // gives an empty string because the loop body never runs.
            for (idx = 0; idx <= in_level - 1; idx++)
            {
                indent += "  ";
            }
            return indent;
        }

        #endregion

        #region Data Read

        /// <summary>
        /// モデル情報ファイルからモデル情報データセットを読み込む
        /// </summary>
        internal ModelInfoDataSet Read(string in_filePath)
        {
            using (StreamReader srModelInfo = new StreamReader(in_filePath, Encoding.GetEncoding(CodePageID_SJIS)))
            {
                // The reader is disposed once parsing finishes, including when Read throws.
                return Read(srModelInfo);
            }
        }

        /// <summary>
        /// StreamReaderから、モデル情報を解析してモデルデータセットにして返す
        /// </summary>
        /// <param name="in_streamReader">
        /// ストリーム元
        /// </param>
        /// <returns>
        /// 解析したモデル情報データセット
        /// </returns>
        /// <remarks></remarks>
        private ModelInfoDataSet Read(StreamReader in_streamReader)
        {
            string line = string.Empty;
            string key = string.Empty;
            ModelInfoDataSet ret = new ModelInfoDataSet();

            cTALSATORInfoParser headerParser = new cTALSATORInfoParser();
            cTALSATORInfoParser modelInfoParser = new cTALSATORInfoParser();
            cTALSATORInfoParser subSystemInfoParser = new cTALSATORInfoParser();
            cTALSATORSystemInfoParser systemInfoParser = new cTALSATORSystemInfoParser();
            // Parameters and signals use cTALSATORDataInfoParser types, whose row counter and
            // SimDataObj flag live for the whole file, so each parser numbers its rows across all
            // its blocks.
            cTALSATORDataInfoParser parameterInfoParser = new cTALSATORDataInfoParser();
            cTALSATORSignalInfoParser signalInfoParser = new cTALSATORSignalInfoParser();
            cTALSATORInfoParser mdlRefSignalParser = new cTALSATORInfoParser();
            cTALSATORInfoParser mdlRefParameterInfo = new cTALSATORInfoParser();
            cTALSATORInfoParser fixedPointInfoParser = new cTALSATORInfoParser();
            cTALSATOREnumInfoParser enumInfoParser = new cTALSATOREnumInfoParser();
            // Every parser here is reused for all blocks of its kind in the file, and each one
            // creates its row from the table passed in, so the rows land in ret's tables.
            cTALSATORBusObjInfoParser busObjInfoParser = new cTALSATORBusObjInfoParser();

            while (in_streamReader.EndOfStream == false)
            {
                // Lines are trimmed before matching, so indentation is ignored and a keyword must
                // begin the line; area keywords such as "System_Info {" and their closing braces
                // match no prefix and fall through the loop.
                line = in_streamReader.ReadLine().Trim();
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // ヘッダ情報
                if (line.StartsWith(Keyword_Header))
                {
                    // NewRow only creates a detached row; the parser adds it to the table when it
                    // reaches the block's closing brace, so a block cut off by the end of the file
                    // leaves no row.
                    headerParser.Read(in_streamReader, ret.Header.NewRow());
                    continue;
                }

                // モデル情報
                if (line.StartsWith(Keyword_ModelInfo))
                {
                    modelInfoParser.Read(in_streamReader, ret.ModelInfo.NewRow());
                    continue;
                }

                // サブシステム情報
                if (line.StartsWith(Keyword_Subsystem))
                {
                    // "SubSystem_Info {" has an underscore where "SubSystem {" has a space, so
                    // only the inner subsystem blocks reach this parser.
                    subSystemInfoParser.Read(in_streamReader, ret.SubSystemInfo.NewRow());
                    continue;
                }

                // システム情報
                if (line.StartsWith(Keyword_System))
                {
                    // System blocks must come before Signal blocks in the file: signal parsing
                    // looks up the BlockInfo rows filled here to count signals per block, and a
                    // signal whose block is not loaded yet is not counted.
                    systemInfoParser.Read(in_streamReader, ret.SystemInfo.NewRow());
                    continue;
                }

                // 信号情報
                if (line.StartsWith(Keyword_SignalInfo))
                {
                    signalInfoParser.Read(in_streamReader, ret.SignalInfo.NewRow());
                    continue;
                }

                // パラメータ情報
                if (line.StartsWith(Keyword_ParameterInfo))
                {
                    // Each Parameter block becomes one ParameterInfo row; an Index of -1 is
                    // replaced by the row's position among parameters read so far.
                    parameterInfoParser.Read(in_streamReader, ret.ParameterInfo.NewRow());
                    continue;
                }

                // モデル参照信号情報
                if (line.StartsWith(Keyword_MdlRefSignals))
                {
                    // Model-reference signal and parameter blocks use the plain base parser, so
                    // every property line is stored by column name with no nested blocks or
                    // renumbering.
                    mdlRefSignalParser.Read(in_streamReader, ret.MdlRefSignal.NewRow());
                    continue;
                }

                // モデル参照パラメータ情報
                if (line.StartsWith(Keyword_MdlRefParameters))
                {
                    mdlRefParameterInfo.Read(in_streamReader, ret.MdlRefParameter.NewRow());
                    continue;
                }

                // 固定小数点情報
                if (line.StartsWith(Keyword_FixedPointInfo))
                {
                    // Fixed-point blocks are also read by the base parser, one FixedPointInfo row
                    // per block.
                    fixedPointInfoParser.Read(in_streamReader, ret.FixedPointInfo.NewRow());
                    continue;
                }

                // Busオブジェクト情報
                if (line.StartsWith(Keyword_Enum))
                {
                    // "Enum {" blocks carry a nested Values block handed to
                    // cTALSATOREnumValueInfoParser; "Enum_Info {" differs right after "Enum" and
                    // does not match.
                    enumInfoParser.Read(in_streamReader, ret.EnumInfo.NewRow());
                    continue;
                }
                if (line.StartsWith(Keyword_BusObjInfo))
                {
                    // Bus object blocks carry nested "Elements {" blocks, each read into its own
                    // BusElement row linked to the bus object's Index.
                    busObjInfoParser.Read(in_streamReader, ret.BusObjInfo.NewRow());
                    continue;
                }
            }
            // Lines matching no prefix, including property lines of sections with no parser, are
            // skipped one at a time, so an unknown section is ignored unless it contains a known
            // keyword.
            return ret;
        }

        /// <summary>
        /// 各モデル情報解析オブジェクトにおける基本クラス
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATORInfoParser
        {
            /// <summary>
            /// 処理対象のデータセット
            /// </summary>
            /// <remarks></remarks>
            protected DataSet m_dataSet;
            /// <summary>
            /// 解析中のデータ行オブジェクト
            /// </summary>
            /// <remarks></remarks>
            protected DataRow m_dataRow;


            /// <summary>
            /// 新しいモデル情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATORInfoParser()
            {
                // Both fields are set only while Read runs and are cleared in its finally block,
                // so the helper methods that use them only work during a Read call.
                this.m_dataSet = null;
                this.m_dataRow = null;
            }


            /// <summary>
            /// モデル情報を読み込み、データ行に値を設定する
            /// </summary>
            /// <param name="in_streamReader">
            /// モデル情報ファイルのストリーム
            /// </param>
            /// <param name="in_dataRow">
            /// 読み込んだ値を設定するデータ行
            /// </param>
            /// <remarks></remarks>
            public virtual void Read(StreamReader in_streamReader, DataRow in_dataRow)
            {
                try
                {
                    // A null reader or row returns without reading, so the block's lines are left
                    // to the caller's loop.
                    if (in_streamReader == null)
                    {
                        return;
                    }
                    if (in_dataRow == null)
                    {
                        return;
                    }

                    this.m_dataRow = in_dataRow;
                    // The row's DataSet is kept so overrides can reach sibling tables such as
                    // BlockInfo, EnumValue or BusElement by name.
                    this.m_dataSet = this.m_dataRow.Table.DataSet;

                    string line = string.Empty;
                    string key = string.Empty;

                    while (in_streamReader.EndOfStream == false)
                    {
                        // The raw line is used here, unlike the top-level Read, which trims;
                        // ReadLine does not return null because EndOfStream was checked just
                        // before.
                        line = in_streamReader.ReadLine();
                        if (string.IsNullOrEmpty(line.Trim()))
                        {
                            continue;
                        }

                        // 終了行ならば読み込み処理完了
                        if (IsInfoEndLine(line))
                        {
                            AddInfoRow(m_dataRow);
                            break;
                        }
                        // 属性行ならば、属性値を解析して情報に登録
                        if (ParseProperty(line) == false)
                        {
                            //信号情報、パラメータ情報、各子ブロックなど
                            //の特別な操作が必要な情報行の場合は、サブ解析クラスに制御を移し情報を解析させます
                            cTALSATORInfoParser subInfoParser = null;
                            DataRow subInfoDataRow = null;
                            // Reached when the line is not a name/value pair, names no column of
                            // the row, or fails conversion; the base version sets nothing, so for
                            // plain parsers such lines are dropped.
                            GetSubInfoParserAndDataRow(line, ref subInfoParser, ref subInfoDataRow);
                            if (subInfoParser != null)
                            {
                                // The child parser reads from the same stream up to the nested
                                // block's own closing brace, then this loop continues with the
                                // parent's next line; the child is a different instance, so its
                                // finally does not clear this parser's fields.
                                subInfoParser.Read(in_streamReader, subInfoDataRow);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any exception ends this block without rethrowing; the row is added only if
                    // AddInfoRow already ran, and the caller keeps reading from wherever the
                    // stream stopped.
                    ProjectData.SetProjectError(ex);
                    Exception er = ex;
                    ProjectData.ClearProjectError();
                }

                finally
                {
                    // Clearing here means a reused parser never carries a row over from its
                    // previous block.
                    this.m_dataRow = null;
                    this.m_dataSet = null;
                }
            }

            /// <summary>
            /// モデル情報の指定行を解析し、属性名と属性値の形に分解し、<br />
            /// 属性名に該当するデータカラムに属性値を設定する
            /// </summary>
            /// <param name="in_line">
            /// 解析するモデル情報行
            /// </param>
            /// <returns>
            /// モデル情報行の解析が成功したらtrue、失敗はfalse
            /// </returns>
            /// <remarks></remarks>
            protected virtual bool ParseProperty(string in_line)
            {
                string name = string.Empty;
                string value = string.Empty;

                bool ret = false;
                if (GetPropertyNameValue(in_line, ref name, ref value))
                {
                    // Both steps must succeed: a line with no tab, an unknown column or a failed
                    // conversion all give false, which sends the line to the nested-block lookup
                    // in Read.
                    ret = TrySetProperty(name, value);
                }
                return ret;
            }

            /// <summary>
            /// 指定行が情報の終了行かどうかを判定する
            /// </summary>
            /// <param name="in_line">
            /// 解析対象のモデル情報テキスト行
            /// </param>
            /// <returns>
            /// 終了行ならばtrue
            /// </returns>
            /// <remarks></remarks>
            protected virtual bool IsInfoEndLine(string in_line)
            {
                bool ret = false;
                int idxOf括弧 = 0;
                int idx終括弧 = 0;
                if (!string.IsNullOrEmpty(in_line))
                {
                    idxOf括弧 = in_line.IndexOf(Keyword_StartInfo);
                    idx終括弧 = in_line.IndexOf(Keyword_EndInfo);
                    // A line counts as an end when it has '}' but no '{' and no double quote: "
                    // }" ends a block, "Values {" does not, and Name\t"a}" does not because of the
                    // quote; a null or empty line is never an end.
                    if (idxOf括弧 < 0 && idx終括弧 > -1 && !in_line.Contains(Text_DoubleQuotation))
                    {
                        ret = true;
                    }
                }
                return ret;
            }

            /// <summary>
            /// モデル情報の書式に基づいて属性の名前と属性値を解析する
            /// </summary>
            /// <param name="in_line">
            /// 解析対象の属性行
            /// </param>
            /// <param name="out_propName">
            /// 解析結果の属性名
            /// </param>
            /// <param name="out_propValue">
            /// 解析結果の属性値
            /// </param>
            /// <returns>
            /// 解析作業が成功したらtrue、失敗はfalseが戻る
            /// </returns>
            /// <remarks></remarks>
            protected virtual bool GetPropertyNameValue(string in_line, ref string out_propName, ref string out_propValue)
            {
                bool ret = false;
                if (!string.IsNullOrEmpty(in_line))
                {
                    string value = in_line.Trim();
                    // 属性名前と属性値はタブで区切られている
                    int idxTab = value.IndexOf("\t");
                    // idxTab > 0 needs a non-empty name before the first tab; because the line is
                    // trimmed first, a leading tab cannot produce an empty name, and a line with
                    // no tab returns false and leaves the out values unchanged.
                    if (idxTab > 0)
                    {
                        out_propName = value.Substring(0, idxTab);
                        // The name's length equals idxTab, so the value starts at the tab itself,
                        // and the Trim below removes it; "Index\t\t3" gives name Index and value
                        // 3.
                        out_propValue = value.Substring(out_propName.Length);
                        out_propValue = out_propValue.Trim(new[] { '\t', ' ' });
                        // Quotes are removed only after trimming, so spaces inside a quoted value
                        // are kept.
                        out_propValue = this.TrimDoubleQuotation(out_propValue);
                        ret = true;
                    }
                }
                return ret;
            }

            /// <summary>
            /// 属性値からダブルクォーテーションを除去する
            /// </summary>
            /// <param name="in_text">
            /// 属性値テキスト
            /// </param>
            /// <returns>
            /// ダブルクォーテーションを除去した処理値
            /// </returns>
            /// <remarks></remarks>
            protected string TrimDoubleQuotation(string in_text)
            {
                string ret = default(string);
                if (string.IsNullOrEmpty(in_text))
                {
                    ret = in_text;
                }
                else
                {
                    string value = in_text;
                    // The leading and trailing quotes are removed separately and only for text of
                    // two or more characters: "abc" in quotes gives abc, a quote followed by abc
                    // gives abc, and a lone quote is kept; two quotes alone give an empty string,
                    // because removing the first leaves one quote that the second check then
                    // removes.
                    if (value.Length > 1)
                    {
                        if (value[0] == '\"')
                        {
                            value = value.Remove(0, 1);
                        }
                        if (value[value.Length - 1] == '\"')
                        {
                            value = value.Remove(value.Length - 1, 1);
                        }
                    }
                    ret = value;
                }
                return ret;
            }

            /// <summary>
            /// 属性名に該当するカラムへの属性値の設定を試みる
            /// </summary>
            /// <param name="in_propName">
            /// 設定する属性値の対象プロパティ名
            /// </param>
            /// <param name="in_propValue">
            /// 設定する属性値
            /// </param>
            /// <returns>
            /// 正常に設定された場合はtrue
            /// </returns>
            /// <remarks></remarks>
            protected virtual bool TrySetProperty(string in_propName, string in_propValue)
            {
                bool ret = false;
                try
                {
                    // Without a current row there is nothing to set, so this returns false; this
                    // happens when the method is called outside Read.
                    if (this.m_dataRow == null)
                    {
                        return ret;
                    }
                    if (string.IsNullOrEmpty(in_propName))
                    {
                        return ret;
                    }

                    DataTable dt = m_dataRow.Table;
                    if (dt == null)
                    {
                        return ret;
                    }

                    // A name with no matching column returns false without an exception, which
                    // sends the line to the nested-block lookup.
                    if (dt.Columns.Contains(in_propName))
                    {
                        Type dataType = dt.Columns[in_propName].DataType;
                        // String columns take the text unchanged; other columns are converted with
                        // Convert.ChangeType in the current culture, so "3" becomes 3 for an Int32
                        // column, while "abc" or an empty value for a numeric column throws and
                        // the catch turns that into false.
                        if (dataType.Equals(typeof(string)))
                        {
                            this.m_dataRow[in_propName] = in_propValue;
                        }
                        else
                        {
                            this.m_dataRow[in_propName] = RuntimeHelpers.GetObjectValue(Convert.ChangeType(in_propValue, Type.GetTypeCode(dataType)));
                        }
                        ret = true;
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception er = ex;
                    ret = false;
                    ProjectData.ClearProjectError();
                }
                return ret;
            }

            /// <summary>
            /// データ解析時に、サブ解析用インスタンスを作成して、処理を委ねる場合に、<br />
            /// その作業を基本クラスから呼び出されるメソッド
            /// </summary>
            /// <param name="in_line">
            /// 解析中の行
            /// </param>
            /// <param name="out_inforParser">
            /// 解析用のインスタンスを設定する入れ物
            /// </param>
            /// <param name="out_dataRow">
            /// サブ解析用インスタンスが値を設定するデータ行
            /// </param>
            protected virtual void GetSubInfoParserAndDataRow(string in_line, ref cTALSATORInfoParser out_inforParser, ref DataRow out_dataRow)
            {
                // The base parser has no nested blocks; overrides set both out values when the
                // line opens a nested block, and a null out_inforParser makes Read drop the line.
                return;
            }

            /// <summary>
            /// テーブルに行を追加する
            /// </summary>
            /// <param name="in_dataRow"></param>
            protected virtual void AddInfoRow(DataRow in_dataRow)
            {
                // in_dataRow is the same object as m_dataRow when called from Read; Rows.Add
                // throws for a row that already belongs to a table, so each block needs a fresh
                // NewRow.
                in_dataRow.Table.Rows.Add(this.m_dataRow);
            }

            /// <summary>
            /// 情報行からブロック情報行を抽出する
            /// </summary>
            /// <param name="in_dataRow">
            /// ブロックインデックス、システムインデックスを持つ情報行
            /// </param>
            /// <param name="in_blockInfoTable">
            /// ブロック情報テーブル
            /// </param>
            /// <returns>
            /// システムインデックス、ブロックインデックスをキーとして引いたブロック情報
            /// </returns>
            protected ModelInfoDataSet.BlockInfoRow GetBlockInfo(DataRow in_dataRow, ModelInfoDataSet.BlockInfoDataTable in_blockInfoTable)
            {
                ModelInfoDataSet.BlockInfoRow ret = default(ModelInfoDataSet.BlockInfoRow);
                ModelInfoDataSet.BlockInfoRow info = null;
                if (in_dataRow == null)
                {
                    // A null row or table returns null, the same result as finding no match.
                    return ret;
                }
                if (in_blockInfoTable == null)
                {
                    return ret;
                }

                // Builds a DataTable.Select filter such as "Index=4 AND SysIdx=1" from the row's
                // BlkIdx and SysIdx, so the row passed in must have both columns; the first
                // matching block row is returned, or null when there is none.
                string selStr = "Index=" + in_dataRow[ColumnName_BlkIdx].ToString() + " AND SysIdx=" + in_dataRow[ColumnName_SysIdx].ToString();
                ModelInfoDataSet.BlockInfoRow[] rows = (ModelInfoDataSet.BlockInfoRow[])in_blockInfoTable.Select(selStr);
                if (rows.Length > 0)
                {
                    info = rows[0];
                }

                ret = info;
                return ret;
            }
        }

        /// <summary>
        /// ブロック情報を読み込むクラス
        /// </summary>
        /// <remarks>ブロック名のデリミタ「//」を「/」に置き換えながら読み込みます</remarks>
        protected class cTALSATORBlockInfoParser : cTALSATORInfoParser
        {

            /// <summary>
            /// 新しいモデル情報ブロック情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATORBlockInfoParser()
            { }

            /// <summary>
            /// モデル情報の書式に基づいて属性の名前と属性値を解析する
            /// </summary>
            /// <param name="in_line">
            /// 解析するモデル情報行
            /// </param>
            /// <param name="out_propName">
            /// 解析結果の属性名
            /// </param>
            /// <param name="out_propValue">
            /// 解析結果の属性値
            /// </param>
            /// <returns>
            /// モデル情報行の解析が成功したらtrue、失敗はfalseが戻る
            /// </returns>
            /// <remarks>
            /// ブロック名のときのみ属性の解析時に「//」を「/」に置き換える。
            /// </remarks>
            protected override bool GetPropertyNameValue(string in_line, ref string out_propName, ref string out_propValue)
            {
                bool ret = base.GetPropertyNameValue(in_line, ref out_propName, ref out_propValue);
                // Only the Name value is changed, for example Sys//Blk becomes Sys/Blk, after
                // quote removal; when base parsing fails, out_propName is the empty string
                // ParseProperty started with, so no replacement is made.
                if (out_propName.Equals(Column_Name))
                {
                    out_propValue = out_propValue.Replace(ReplacedSubSystemDelimiterOfBlockName, SubSystemDelimiter);
                }
                return ret;
            }
        }

        /// <summary>
        /// 信号情報、パラメータ情報を読み込むクラス
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATORDataInfoParser : cTALSATORInfoParser
        {
            /// <summary>
            /// 配列インデックスに相当するカラムの名前<br />
            /// モデル情報ファイルに配列インデックスの定義がなかったときは、読込行の順番に
            /// 配列インデックスを設定する
            /// </summary>
            /// <remarks></remarks>
            protected const string k_ColumnName_Index = "Index";
            /// <summary>
            /// シミュレーションデータオブジェクト情報読み込み時にtrue
            /// </summary>
            protected bool m_simDataObjInfoReading;
            /// <summary>
            /// 読み込んだ情報行のカウンタ
            /// </summary>
            /// <remarks></remarks>
            protected int m_readIdx;
            /// <summary>
            /// 新しいデータ情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATORDataInfoParser()
            {
                // Both values live as long as the parser, not one block: m_readIdx keeps counting
                // across every block this instance reads in one file.
                this.m_simDataObjInfoReading = false;
                this.m_readIdx = 0;
            }

            /// <summary>
            /// 指定行が情報の終了行かどうかを判定する<br />
            /// シミュレーションデータオブジェクト情報の終了行は情報の終了行としない
            /// </summary>
            /// <param name="in_line">
            /// 解析対象のモデル情報テキスト行
            /// </param>
            /// <remarks></remarks>
            protected override bool IsInfoEndLine(string in_line)
            {
                bool ret = base.IsInfoEndLine(in_line);
                // While the flag is up, the next end line, which is the SimDataObj closing brace,
                // only lowers the flag and reports false, so that brace does not end the signal or
                // parameter block; the following brace does.
                if (this.m_simDataObjInfoReading)
                {
                    // シミュレーションデータオブジェクト情報読み込み完了ならば、フラグを下ろす
                    if (ret)
                    {
                        this.m_simDataObjInfoReading = false;
                        ret = false;
                    }
                }
                else
                {
                    // シミュレーションデータオブジェクト情報読み込み開始ならば、フラグを立てる
                    if (in_line.Contains(Keyword_SimDataObjInfo))
                    {
                        // The "SimDataObj {" line itself is not an end line because it holds '{',
                        // so the flag is raised before any of the nested properties are read.
                        this.m_simDataObjInfoReading = true;
                    }
                }
                return ret;
            }

            /// <summary>
            /// シミュレーションデータオブジェクト情報内の「DataType」を<br />
            /// 読み飛ばすため、独自に作成する
            /// </summary>
            /// <param name="in_line"></param>
            /// <param name="out_propName"></param>
            /// <param name="out_propValue"></param>
            /// <returns></returns>
            protected override bool GetPropertyNameValue(string in_line, ref string out_propName, ref string out_propValue)
            {
                bool ret = base.GetPropertyNameValue(in_line, ref out_propName, ref out_propValue);
                // Inside SimDataObj a DataType line reports failure, so it does not overwrite the
                // outer block's DataType column; this class adds no nested parsers, so the line is
                // then dropped, while IsSimDataObj and StorageClass inside the block still set
                // their columns.
                if (this.m_simDataObjInfoReading && out_propName.Equals(ColumnName_DataType))
                {
                    ret = false;
                }
                return ret;
            }

            /// <summary>
            /// テーブルに行を追加する
            /// </summary>
            /// <param name="in_dataRow"></param>
            protected override void AddInfoRow(DataRow in_dataRow)
            {
                int idx = 0;
                // パラメータ/信号情報にある配列INDEXがない場合は、情報行カウンタに置き換える
                if (in_dataRow.Table.Columns.Contains(k_ColumnName_Index) && int.TryParse(Conversions.ToString(this.m_dataRow[k_ColumnName_Index]), out idx) && idx == -1)
                {
                    this.TrySetProperty(k_ColumnName_Index, Conversions.ToString(this.m_readIdx));
                }
                base.AddInfoRow(in_dataRow);
                // The counter advances after every added row, whether or not Index was replaced,
                // so rows with explicit indexes still move it on.
                this.m_readIdx += 1;
            }
        }

        /// <summary>
        ///信号情報を読み込むクラス<br />
        ///ブロック内の信号数をカウントし、ブロック情報クラスに反映させる
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATORSignalInfoParser : cTALSATORDataInfoParser
        {

            /// <summary>
            /// 新しい信号情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATORSignalInfoParser()
            { }

            /// <summary>
            /// 指定行が情報の終了行かどうかを判定し、<br />
            /// 終了行ならば該当ブロックの信号数を加算する
            /// </summary>
            /// <param name="in_line">
            /// 解析対象のモデル情報テキスト行
            /// </param>
            /// <remarks></remarks>
            protected override bool IsInfoEndLine(string in_line)
            {
                bool ret = base.IsInfoEndLine(in_line);
                if (ret)
                {
                    // This runs only on the real end of a signal, because the base reports the
                    // SimDataObj brace as false, and before AddInfoRow; the BlockInfo row whose
                    // Index equals the signal's BlkIdx and whose SysIdx matches gets one more
                    // signal.
                    ModelInfoDataSet.BlockInfoRow blockRow = this.GetBlockInfo(m_dataRow, (ModelInfoDataSet.BlockInfoDataTable)m_dataSet.Tables[TableName_BlockInfo]);
                    if (blockRow != null)
                    {
                        blockRow.SignalInfoCount += 1;
                    }
                }
                return ret;
            }

        }

        /// <summary>
        /// 列挙体情報を読み込むクラス
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATOREnumInfoParser : cTALSATORInfoParser
        {
            /// <summary>
            /// 列挙体の値情報解析用オブジェクト
            /// </summary>
            /// <remarks></remarks>
            protected cTALSATOREnumValueInfoParser m_enumValueInfoParser;

            /// <summary>
            /// 新しい列挙体情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATOREnumInfoParser()
            {
                // One value parser is shared by the Values blocks of every enum this instance
                // reads.
                this.m_enumValueInfoParser = new cTALSATOREnumValueInfoParser();
            }

            /// <summary>
            /// データ解析時に、サブ解析用インスタンスを作成して、処理を委ねる場合に、<br />
            /// その作業を基本クラスから呼び出されるメソッド
            /// </summary>
            /// <param name="in_line">
            /// 解析中の行
            /// </param>
            /// <param name="out_inforParser">
            /// 解析用のインスタンスを設定する入れ物
            /// </param>
            /// <param name="out_dataRow">
            /// サブ解析用インスタンスが値を設定するデータ行
            /// </param>
            protected override void GetSubInfoParserAndDataRow(string in_line, ref cTALSATORInfoParser out_inforParser, ref DataRow out_dataRow)
            {
                // The new value row gets the enum's Index at the moment the Values line appears,
                // so Index must come before Values in an Enum block; the cast needs the current
                // row to be an EnumInfoRow.
                if (in_line.Contains(Keyword_EnumValues))
                {
                    ModelInfoDataSet.EnumValueRow row = ((ModelInfoDataSet.EnumValueDataTable)this.m_dataSet.Tables[TableName_EnumValue]).NewEnumValueRow();
                    ModelInfoDataSet.EnumInfoRow enumInfoRow = (ModelInfoDataSet.EnumInfoRow)this.m_dataRow;
                    row.EnumInfoIdx = enumInfoRow.Index;
                    out_inforParser = this.m_enumValueInfoParser;
                    out_dataRow = row;
                }
            }

        }

        /// <summary>
        /// 列挙体の値情報を読み込むクラス
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATOREnumValueInfoParser : cTALSATORInfoParser
        {

            /// <summary>
            /// 新しい列挙体の値情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATOREnumValueInfoParser() : base()
            { }

            /// <summary>
            /// モデル情報の列挙体情報から<br />
            /// 列挙体の値情報を読み込む
            /// </summary>
            /// <param name="in_streamReader"></param>
            /// <param name="in_dataRow"></param>
            public override void Read(StreamReader in_streamReader, DataRow in_dataRow)
            {
                // Replaces the base Read: instead of one row per block it adds one EnumValue row
                // per value line and never calls AddInfoRow or sets m_dataRow.
                try
                {
                    if (in_streamReader == null)
                    {
                        return;
                    }
                    if (in_dataRow == null)
                    {
                        return;
                    }

                    ModelInfoDataSet.EnumValueRow row = (ModelInfoDataSet.EnumValueRow)in_dataRow;
                    // The EnumInfoIdx set by cTALSATOREnumInfoParser is kept here and copied onto
                    // every later row, since each line after the first uses a freshly created row.
                    int enumInfoIdx = row.EnumInfoIdx;

                    string line = string.Empty;
                    string key = string.Empty;
                    string val = string.Empty;
                    int intValue = 0;

                    ModelInfoDataSet.EnumValueDataTable dataTable = (ModelInfoDataSet.EnumValueDataTable)row.Table;
                    int idx = 0;

                    while (in_streamReader.EndOfStream == false)
                    {
                        line = in_streamReader.ReadLine();
                        // 読み込み行が空白なら次の行へ移行
                        if (string.IsNullOrEmpty(line.Trim()))
                        {
                            continue;
                        }

                        // 終了行ならば読み込み処理完了
                        if (this.IsInfoEndLine(line))
                        {
                            // The closing brace of Values ends only this reader; the enum parser
                            // then continues with lines such as DefaultIdx.
                            break;
                        }

                        this.GetPropertyNameValue(line, ref key, ref val);
                        // A line is stored only when its value parses as an integer: Red\t\t2
                        // gives Name Red and Value 2, while a value that does not parse adds no
                        // row.
                        if (int.TryParse(val, out intValue))
                        {
                            row.EnumInfoIdx = enumInfoIdx;
                            row.ValueIdx = idx;
                            row.Name = key;
                            row.Value = intValue;
                            dataTable.Rows.Add(row);
                        }

                        // 次の列挙体の値情報行を作成
                        row = dataTable.NewEnumValueRow();
                        // idx advances for every non-blank line, stored or not, so ValueIdx is the
                        // line's position in the Values block: with lines A 0, B x and C 1, C gets
                        // ValueIdx 2.
                        idx += 1;
                    }

                }
                catch (Exception ex)
                {
                    // An exception ends the value block without rethrowing; rows added before it
                    // stay in the table.
                    ProjectData.SetProjectError(ex);
                    Exception er = ex;
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// システム情報を読み込むクラス
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATORSystemInfoParser : cTALSATORInfoParser
        {
            /// <summary>
            /// ブロック情報解析用オブジェクト
            /// </summary>
            /// <remarks></remarks>
            protected cTALSATORInfoParser m_blockInfoParser;

            /// <summary>
            /// 新しいシステム情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATORSystemInfoParser()
            {
                // One block parser, which rewrites // to / in block names, serves every Block line
                // of every system this instance reads.
                this.m_blockInfoParser = new cTALSATORBlockInfoParser();
            }

            /// <summary>
            /// データ解析時に、サブ解析用インスタンスを作成して、処理を委ねる場合に、<br />
            /// その作業を基本クラスから呼び出されるメソッド
            /// </summary>
            /// <param name="in_line">
            /// 解析中の行
            /// </param>
            /// <param name="out_inforParser">
            /// 解析用のインスタンスを設定する入れ物
            /// </param>
            /// <param name="out_dataRow">
            /// サブ解析用インスタンスが値を設定するデータ行
            /// </param>
            protected override void GetSubInfoParserAndDataRow(string in_line, ref cTALSATORInfoParser out_inforParser, ref DataRow out_dataRow)
            {
                if (in_line.Contains(Keyword_BlockInfo))
                {
                    // Each "Block {" line gets a new BlockInfo row whose SysIdx is this system's
                    // Index as read so far, so Index must come before the blocks; this is why
                    // Write can leave SysIdx out of block output.
                    DataRow row = ((ModelInfoDataSet.BlockInfoDataTable)this.m_dataSet.Tables[TableName_BlockInfo]).NewRow();
                    ModelInfoDataSet.SystemInfoRow systemInfo = (ModelInfoDataSet.SystemInfoRow)this.m_dataRow;
                    ((ModelInfoDataSet.BlockInfoRow)row).SysIdx = systemInfo.Index;
                    out_inforParser = this.m_blockInfoParser;
                    out_dataRow = row;
                }
            }

        }

        /// <summary>
        /// Busオブジェクト情報を読み込むクラス
        /// </summary>
        /// <remarks></remarks>
        protected class cTALSATORBusObjInfoParser : cTALSATORInfoParser
        {
            /// <summary>
            /// BUSエレメント情報解析用オブジェクト
            /// </summary>
            /// <remarks></remarks>
            protected cTALSATORInfoParser m_busElementInfoParser;

            /// <summary>
            /// 新しいBUSオブジェクト情報解析クラスのインスタンスを初期化する
            /// </summary>
            /// <remarks></remarks>
            public cTALSATORBusObjInfoParser()
            {
                // Bus elements use the plain base parser, so their properties are stored by column
                // name without any name rewriting.
                this.m_busElementInfoParser = new cTALSATORInfoParser();
            }

            /// <summary>
            /// データ解析時に、サブ解析用インスタンスを作成して、処理を委ねる場合に、<br />
            /// その作業を基本クラスから呼び出されるメソッド
            /// </summary>
            /// <param name="in_line">
            /// 解析中の行
            /// </param>
            /// <param name="out_inforParser">
            /// 解析用のインスタンスを設定する入れ物
            /// </param>
            /// <param name="out_dataRow">
            /// サブ解析用インスタンスが値を設定するデータ行
            /// </param>
            protected override void GetSubInfoParserAndDataRow(string in_line, ref cTALSATORInfoParser out_inforParser, ref DataRow out_dataRow)
            {
                if (in_line.Contains(Keyword_BusElement))
                {
                    // Each "Elements {" line starts a BusElement row linked through BusObjInfoIdx
                    // to the bus object's Index as read so far; that row is added when the element
                    // block's own closing brace is reached.
                    ModelInfoDataSet.BusElementRow row = ((ModelInfoDataSet.BusElementDataTable)this.m_dataSet.Tables[TableName_BusElement]).NewBusElementRow();
                    ModelInfoDataSet.BusObjInfoRow busInfo = (ModelInfoDataSet.BusObjInfoRow)this.m_dataRow;
                    row.BusObjInfoIdx = busInfo.Index;
                    out_inforParser = this.m_busElementInfoParser;
                    out_dataRow = row;
                }
            }
        }

        #endregion

    }


    #endregion
}

/*
 * Static helpers for the model definition converter, none of which keep state. They build the
 * dotted IDs that name models, subsystems, systems, blocks and ports in the model definition file,
 * and they split comma lines, array names and bus object labels. They also map model data types to
 * DataType values, range limits and range messages, and build folder and file paths under the
 * AD-XPRTS folder of the solution. RTWFileVer_4_1 decides whether matrix subscripts are row-major
 * or column-major. Most helpers return an empty string or a default on bad input instead of
 * throwing, but some conversions throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// 変換ライブラリ共通処理クラス
    /// </summary>
    internal class CommonUtil
    {
        // ともに3章-K.ADX-ProjectアクセスI/F-6.3.4.6より
        /// <summary>IDの区切り文字</summary>
        public const string K_ID_DELIMITER = ".";

        /// <summary>モデルIDの接頭辞</summary>
        public const string K_MODELID_PREFIX = "m";
        /// <summary>システムIDの接頭辞</summary>
        public const string K_SYSTEMID_PREFIX = "sys";
        /// <summary>ブロックIDの接頭辞</summary>
        public const string K_BLOCKID_PREFIX = "b";
        /// <summary>ポートIDの接頭辞</summary>
        public const string K_PORTID_PREFIX = "o";

        // ともに4章ModelDefFileI/F仕様書-K.ADX-ProjectアクセスI/F-8.2より
        /// <summary>ExportedGlobalの記憶クラス</summary>
        public const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
        /// <summary>Simulink.Signalを表す記憶クラス</summary>
        public const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";
        /// <summary>IO信号と代表し値のサブシステムのID</summary>
        public const string K_SUBSYSTEMID_IO = "IO";

        /// <summary>RTWFile Rev4.0の値</summary>
        public const string K_RTWFILEVER_4_1 = "4.1";
        /// <summary>RTWFileVersion文字列からVersionクラス値を抽出する際の文字列</summary>
        /// <remarks>ReleaseNoからRTWFileVersion文字列への変換テーブルは[ExportPrmApp\ReferenceData\ReleaseToRTWFileVer.csv]に定義</remarks>
        public const string K_RTWFILEVER_REGEX_PATTERN = @"^\s*(?<Major>[0-9]+)(?:\.(?<Minor>[0-9]+))?(?:\.(?<Build>[0-9]+))?(?:\.(?<Revision>[0-9]+))?(?<DevRev>[^\s]+)?";
        /// <remarks>Major番</remarks>
        public const string K_RTWFILEVER_REGEX_MAJOR = "Major";
        /// <remarks>Minor番</remarks>
        public const string K_RTWFILEVER_REGEX_MINOR = "Minor";
        /// <remarks>Build番</remarks>
        public const string K_RTWFILEVER_REGEX_BUILD = "Build";
        /// <remarks>Revision番</remarks>
        public const string K_RTWFILEVER_REGEX_REVISION = "Revision";

        /// <summary>数値範囲のメッセージ DataType.Single</summary>
        public const string K_DATATYPERANGE_SINGLE = "single (4Byte): -3.402823E+38 <= x <= 3.402823E+38";
        /// <summary>数値範囲のメッセージ DataType.Int8</summary>
        public const string K_DATATYPERANGE_INT8 = "int8 (1Byte): -128 <= x <= 127";
        /// <summary>数値範囲のメッセージ DataType.UInt8</summary>
        public const string K_DATATYPERANGE_UINT8 = "uint8 (1Byte): 0 <= x <= 255";
        /// <summary>数値範囲のメッセージ DataType.Int16</summary>
        public const string K_DATATYPERANGE_INT16 = "int16 (2Byte): -32768 <= x <= 32767";
        /// <summary>数値範囲のメッセージ DataType.UInt16</summary>
        public const string K_DATATYPERANGE_UINT16 = "uint16 (2Byte): 0 <= x <= 65535";
        /// <summary>数値範囲のメッセージ DataType.Int32</summary>
        public const string K_DATATYPERANGE_INT32 = "int32 (4Byte): -2147483648 <= x <= 2147483647";
        /// <summary>数値範囲のメッセージ DataType.UInt32</summary>
        public const string K_DATATYPERANGE_UINT32 = "uint32 (4Byte): 0 <= x <= 4294967295";
        /// <summary>数値範囲のメッセージ DataType.Boolean</summary>
        public const string K_DATATYPERANGE_BOOLEAN = "boolean (1Byte): 0 <= x <= 1";

        /// <summary>DataTypeDefinitionと同じ文字列：Doubleデータ型を表す</summary>
        public const string K_DATATYPE_DOUBLE = "double";
        /// <summary>DataTypeDefinitionと同じ文字列：Singleデータ型を表す</summary>
        public const string K_DATATYPE_SINGLE = "single";
        /// <summary>DataTypeDefinitionと同じ文字列：Int8データ型を表す</summary>
        public const string K_DATATYPE_INT8 = "int8";
        /// <summary>DataTypeDefinitionと同じ文字列：UInt8データ型を表す</summary>
        public const string K_DATATYPE_UINT8 = "uint8";
        /// <summary>DataTypeDefinitionと同じ文字列：Int16データ型を表す</summary>
        public const string K_DATATYPE_INT16 = "int16";
        /// <summary>DataTypeDefinitionと同じ文字列：UInt16データ型を表す</summary>
        public const string K_DATATYPE_UINT16 = "uint16";
        /// <summary>DataTypeDefinitionと同じ文字列：Int32データ型を表す</summary>
        public const string K_DATATYPE_INT32 = "int32";
        /// <summary>DataTypeDefinitionと同じ文字列：UInt32データ型を表す</summary>
        public const string K_DATATYPE_UINT32 = "uint32";
        /// <summary>DataTypeDefinitionと同じ文字列：Booleanデータ型を表す</summary>
        public const string K_DATATYPE_BOOLEAN = "boolean";
        /// <summary>DataTypeDefinitionと同じ文字列：FixedPointデータ型を表す</summary>
        public const string K_DATATYPE_FIXEDPOINT = "fixed point";

        /// <summary>int8 の上限値</summary>
        public const double K_INT8_UPPERLIMIT = 127;
        /// <summary>int8 の下限値</summary>
        public const double K_INT8_LOWERLIMIT = -128;
        /// <summary>uint8 の上限値</summary>
        public const double K_UINT8_UPPERLIMIT = 255;
        /// <summary>uint8 の下限値</summary>
        public const double K_UINT8_LOWERLIMIT = 0;
        /// <summary>int16 の上限値</summary>
        public const double K_INT16_UPPERLIMIT = 32767;
        /// <summary>int16 の下限値</summary>
        public const double K_INT16_LOWERLIMIT = -32768;
        /// <summary>uint16 の上限値</summary>
        public const double K_UINT16_UPPERLIMIT = 65535;
        /// <summary>uint16 の下限値</summary>
        public const double K_UINT16_LOWERLIMIT = 0;
        /// <summary>int32 の上限値</summary>
        public const double K_INT32_UPPERLIMIT = 2147483647;
        /// <summary>int32 の下限値</summary>
        public const double K_INT32_LOWERLIMIT = -2147483648;
        /// <summary>uint32 の上限値</summary>
        public const double K_UINT32_UPPERLIMIT = 4294967295;
        /// <summary>uint32 の下限値</summary>
        public const double K_UINT32_LOWERLIMIT = 0;
        /// <summary>Boolean の上限値</summary>
        public const double K_BOOLEAN_UPPERLIMIT = 1;
        /// <summary>Boolean の下限値</summary>
        public const double K_BOOLEAN_LOWERLIMIT = 0;
        /// <summary>Default の上限値</summary>
        public const double K_DEFAULT_UPPERLIMIT = 1000000000;
        /// <summary>Default の下限値</summary>
        public const double K_DEFAULT_LOWERLIMIT = -1000000000;

        /// <summary>AD-Xpress Project用のファイル拡張子</summary>
        public const string K_FILEEXTENSION_INFO = ".info";

        /// <summary>DataType定義文字列 Long</summary>
        public const string K_DATATYPE_LONG = "Long";
        /// <summary>DataType定義文字列 Select</summary>
        public const string K_DATATYPE_SELECT = "Select";
        /// <summary>DataType定義文字列 Char</summary>
        public const string K_DATATYPE_CHAR = "Char";

        /// <summary>モデルフォルダ名</summary>
        public const string K_MODELFOLDERSUFFIX = "Model";
        /// <summary>IOフォルダ名</summary>
        public const string K_IODIRECTRY = "IO";

        /// <summary>ADX-PRTSフォルダ名</summary>
        public const string kADXPRTS_FOLDERNAME = "AD-XPRTS";

        #region プロパティ

        /// <summary>
        /// RTWFileRev4.1用のVersionクラスを取得
        /// </summary>
        public static Version RTWFileVer_4_1
        {
            // This is parsed again through GetRTWFileVersion on every access, so each access
            // yields a new Version 4.1. Version compares by value, so the array suffix methods can
            // safely use it with < and >=.
            get { return GetRTWFileVersion(K_RTWFILEVER_4_1);}
        }

        /// <summary>
        /// ADXPRTS配下のフォルダパスを取得
        /// </summary>
        public static string ADXPRTSFolderPath
        {
            get
            {
                // Every model folder, IO folder and model file path below is rooted here.
                return Path.Combine(Configuration.SolutionPath, kADXPRTS_FOLDERNAME);
            }
        }
        #endregion

        #region ID, FullPath関連メソッド
        /// <summary>
        /// モデルIDを取得
        /// </summary>
        /// <param name="modelIndex">モデルIndex</param>
        /// <returns>指定したモデルのモデルID</returns>
        public static string GetModelID(int modelIndex)
        {
            // Unlike the other ID builders, this one has no check for a negative index: 3 gives
            // "m3" and -1 gives "m-1".
            return (K_MODELID_PREFIX + modelIndex);
        }

        /// <summary>
        /// サブシステムIDを取得
        /// </summary>
        /// <param name="systemIndex">システムIndex</param>
        /// <returns>指定したシステムのサブシステムID</returns>
        public static string GetSystemID(int systemIndex)
        {
            // A negative index yields the empty string, which GetBlockIDInSource treats as failure
            // and passes on as an empty ID.
            if (systemIndex < 0)
            {
                return (string.Empty);
            }
            return (K_SYSTEMID_PREFIX + systemIndex);
        }

        /// <summary>
        /// ブロック(と記憶クラスブロックを除く)IDを取得
        /// </summary>
        /// <param name="blockIndex">ブロックIndex</param>
        /// <returns>指定したブロックブロックID</returns>
        public static string GetBlockID(int blockIndex)
        {
            if (blockIndex < 0)
            {
                return (string.Empty);
            }
            return (K_BLOCKID_PREFIX + blockIndex);
        }

        /// <summary>
        /// ポートIDを取得
        /// </summary>
        /// <param name="portIndex">ポートIndex</param>
        /// <returns>指定したポートのポートID</returns>
        public static string GetPortID(int portIndex)
        {
            // Same rule as for systems and blocks: 4 gives "o4", and any negative index gives "".
            if (portIndex < 0)
            {
                return (string.Empty);
            }
            return (K_PORTID_PREFIX + portIndex);
        }

        /// <summary>
        /// ModelDefFile内のサブシステムIDを取得
        /// </summary>
        /// <param name="modelIndex">モデルIndex</param>
        /// <param name="subSystemID">サブシステムID(ModelName_Systems.xmlのサブシステムID)</param>
        /// <returns>ModelDefFileのサブシステムID</returns>
        public static string GetSubsystemIDInSource(int modelIndex, string subSystemID)
        {
            // An empty subsystem ID yields an empty result instead of a dangling "m2.".
            if(string.IsNullOrEmpty(subSystemID))
            {
                return (string.Empty);
            }
            string modelID = GetModelID(modelIndex);
            if (string.IsNullOrEmpty(modelID))
            {
                return (string.Empty);
            }
            // Example: model 2 with subsystem "S1" gives "m2.S1".
            return (modelID + K_ID_DELIMITER + subSystemID);
        }

        /// <summary>
        /// ModelDefFile内のブロックIDを取得
        /// </summary>
        /// <param name="modelIndex">モデルIndex</param>
        /// <param name="subSystemID">サブシステムID(ModelName_Systems.xmlのサブシステムID)</param>
        /// <param name="systemIndex">システムIndex</param>
        /// <param name="blockIndex">ブロックIndex</param>
        /// <returns>ModelDefFileのブロックID</returns>
        public static string GetBlockIDInSource(int modelIndex, string subSystemID, int systemIndex, int blockIndex)
        {
            // Each part is built and checked in turn, and any empty part makes the whole ID empty,
            // so no half-built ID reaches the caller.
            string subsystemID = GetSubsystemIDInSource(modelIndex, subSystemID);
            if (string.IsNullOrEmpty(subsystemID))
            {
                return (string.Empty);
            }
            string systemID = GetSystemID(systemIndex);
            if(string.IsNullOrEmpty(systemID))
            {
                return (string.Empty);
            }
            string blockID = GetBlockID(blockIndex);
            if(string.IsNullOrEmpty(blockID))
            {
                return (string.Empty);
            }
            // Example: model 2, subsystem "S1", system 1 and block 5 give "m2.S1.sys1.b5"; system
            // -1 gives "".
            return (subsystemID + K_ID_DELIMITER + systemID + K_ID_DELIMITER + blockID);
        }

        /// <summary>
        /// ModelDefFile内に定義されるModel_ExportedGlobalから取得できるサブシステムIDを取得
        /// </summary>
        /// <param name="modelIndex">モデルIndex</param>
        /// <returns>Model_ExportedGlobalから取得できるサブシステムID</returns>
        public static string GetExportedGlobalSubsystemID(int modelIndex)
        {
            // Example: model 0 gives "m0.ExportedGlobal". The SimulinkGlobal and IO variants below
            // differ only in the last part.
            return (GetModelID(modelIndex) + K_ID_DELIMITER + K_STORAGECLASS_EXPORTEDGLOBAL);
        }

        /// <summary>
        /// ModelDefFile内に定義されるModel_SimulinkGlobalから取得できるサブシステムIDを取得
        /// </summary>
        /// <param name="modelIndex">モデルIndex</param>
        /// <returns>Model_SimulinkGlobalから取得できるサブシステムID</returns>
        public static string GetSimulinkGlobalSubsystemID(int modelIndex)
        {
            return (GetModelID(modelIndex) + K_ID_DELIMITER + K_STORAGECLASS_SIMULINKGLOBAL);
        }

        /// <summary>
        /// ModelDefFile内に定義されるModel_IOから取得できるサブシステムIDを取得
        /// </summary>
        /// <param name="modelIndex">モデルIndex</param>
        /// <returns>Model_IOから取得できるサブシステムID</returns>
        public static string GetIOSubsystemID(int modelIndex)
        {
            return (GetModelID(modelIndex) + K_ID_DELIMITER + K_SUBSYSTEMID_IO);
        }
        #endregion

        #region Parse関連
        /// <summary>
        /// カンマ区切りの行から要素を抽出する
        /// </summary>
        /// <param name="lineText">対象がカンマで区切られた文字列</param>
        /// <returns>区切った要素の配列</returns>
        public static string[] SplitCommaLine(string lineText)
        {
            // Scans the line one character at a time. A field that begins with a double quote is
            // escaped: commas inside it are kept until a comma that follows a quote ends the
            // field, and the outer quotes are trimmed then. Example: a,"b,c",d gives [a, b,c, d].
            // Quotes inside a field are kept as they stand, so "a""b" gives a""b.
            var list = new List<string>();            // 戻り値の一時格納用のリスト
            var key = string.Empty;                   // エスケープ文字判定まで要素を一時格納しておくための文字列
            // True only before the first character of a field; a quote seen at that point marks
            // the field as escaped.
            var isStart = true;                       // 要素の開始部分(エスケープ文字含む)かどうかのフラグ
            var isEscape = false;                     // エスケープ文字であるかどうかのフラグ

            // 一文字ずつ走査して要素のもとになる文字列を作る
            for (int i = 0; i < lineText.Length; i++)
            {
                var c = lineText[i];

                if (c == '"')                             // 今の文字がダブルクォートの場合
                {
                    if (isStart)                          // 要素の開始時ならエスケープ文字を含む要素と判定
                    {
                        isEscape = true;
                    }
                }
                else if (c == ',')                        // 今の文字がカンマならここまでを一つの要素として区切る
                {
                    // エスケープ文字含む要素だった場合は前の文字がダブルクォートなら
                    // エスケープ文字含む要素の区切りなのでここまでを一つの要素とする
                    // ダブルクォートでないならエスケープ文字を削除しない
                    if (isEscape && lineText[i - 1] == '"')
                    {
                        // A comma right after a quote closes an escaped field. Here i is at least
                        // 1, because isEscape is only set by a quote at the start of a field, and
                        // that quote stands before this comma.
                        key = TrimDoubleQuotation(key);
                        isEscape = false;
                    }

                    // If the field is still escaped, the comma lies inside the quotes, so it falls
                    // through and is added to the field text.
                    if (!isEscape)
                    {
                        list.Add(key);
                        key = string.Empty;
                        isStart = true;
                        continue;
                    }

                }

                // 要素を一文字ずつ追加
                key += c.ToString();

                // 開始部分を超えたのでフラグをfalseに戻す
                if (isStart)
                {
                    isStart = false;
                }
            }

            // 最後の一文字が終了しているなら要素を追加
            if (!string.IsNullOrEmpty(key))
            {
                // The last field has no trailing comma, so it is trimmed and added here.
                key = TrimDoubleQuotation(key);
                list.Add(key);
            }

            // 文字列がすべて空文字ならそれに相当する要素を追加
            if (isStart)
            {
                // isStart is still true only when the line was empty or ended with a comma, so an
                // empty field is added: "" gives one empty element, and "a," gives [a, ""].
                key = TrimDoubleQuotation(key);
                list.Add(key);
            }

            return list.ToArray();
        }

        /// <summary>
        /// 指定した文字列の先頭、後尾のダブルクォートを除く
        /// </summary>
        /// <param name="text">文字列</param>
        /// <returns>文字列の先頭、後尾のダブルクォートを除いた文字列</returns>
        public static string TrimDoubleQuotation(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return (text);
            }
            // A single character, even a lone quote, is returned unchanged.
            if (text.Length < 2)
            {
                return (text);
            }
            int startIndex = 0;
            int count = text.Length;
            // Each end is trimmed independently: "\"a" and "a\"" both give "a", while "\"\""
            // leaves a count of zero and gives "".
            if (text.StartsWith(("\"")))
            {
                startIndex = 1;
                count--;
            }
            if (text.EndsWith(("\"")))
            {
                count--;
            }
            if (count < 1)
            {
                return (string.Empty);
            }
            return (text.Substring(startIndex, count));
        }

        /// <summary>
        /// RTW Fileで使われているバージョン番号の文字列をVersionクラスを返す
        /// </summary>
        /// <param name="version">バージョン番号</param>
        /// <returns>変換成功時はVersionクラス、失敗時はデフォルトコンストラクタで生成されたVersionクラス</returns>
        public static Version GetRTWFileVersion(string version)
        {
            try
            {
                // Null or empty input, and any string the Version constructor rejects, such as "5"
                // with no minor part or "4.x", all give the default Version 0.0, which compares
                // lower than 4.1.
                if (!string.IsNullOrEmpty(version))
                {
                    return (new Version(version));
                }
            }
            catch (Exception)
            {
            }
            return (new Version());
        }

        /// <summary>
        /// 唯一無二の修飾子で置換
        /// </summary>
        /// <param name="text">修飾子規定文字列を含む文字列</param>
        /// <param name="prohibitChar">修飾子規定文字列(Reg.TextEncoding.ModelName, Reg.TextEncoding.ParameterNameの値：半角文字の文字コードを列挙した文字列)</param>
        /// <param name="replaceChar">修飾子へ置換する文字</param>
        /// <returns>修飾子へ置換した文字列</returns>
        public static string ReplaceProhibitedChar(string text, string[] prohibitChar, string replaceChar)
        {
            string retText = text;

            // Each entry is a decimal character code, and empty or non-integer entries are
            // skipped. Example: with the entries "32" and "x", every space in the text becomes
            // replaceChar.
            foreach (var splitString in prohibitChar)
            {
                if(!string.IsNullOrEmpty(splitString))
                {
                    int code = 0;
                    if (int.TryParse(splitString, out code))
                    {
                        // Convert.ToByte throws OverflowException for codes outside 0 to 255, and
                        // nothing here catches it.
                        string targetString = Encoding.ASCII.GetString(new[] { Convert.ToByte(code) });
                        retText = retText.Replace(targetString, replaceChar);
                    }
                }
            }
            return (retText);
        }
        #endregion

        #region DataType関連
        /// <summary>
        /// 指定したモデルデータタイプとDataTypeDefinitionで表現要素が異なる場合、DataTypeDefinitionで表現できる要素に置き換える
        /// </summary>
        /// <param name="modelDataType">モデルデータタイプ</param>
        /// <param name="dataType">DataTypeDefinition</param>
        /// <returns>置き換えが不要な場合はtrue, 置き換えが行われた場合はfalse</returns>
        public static bool ValidateDataType(ModelDataType modelDataType, ref DataType dataType)
        {
            // For integer model types a Real becomes Int, and Boolean also turns Char into Int;
            // false tells the caller the value was changed. Example: UInt8 with Real becomes Int
            // and returns false, while UInt8 with Select stays as it is and returns true. Every
            // other model type returns true unchanged.
            switch (modelDataType)
            {
                case ModelDataType.Int8:
                case ModelDataType.UInt8:
                case ModelDataType.Int16:
                case ModelDataType.UInt16:
                case ModelDataType.Int32:
                case ModelDataType.UInt32:
                    switch (dataType)
                    {
                        // 現行Microcode対応（現行の数値演算変数 => Float, Int）
                        case DataType.Real:
                            dataType = DataType.Int;
                            return (false);
                    }
                    break;
                case ModelDataType.Boolean:
                    switch (dataType)
                    {
                        // 現行Microcode対応（現行の数値演算変数 => Float, Int）
                        case DataType.Real:
                        case DataType.Char:
                            dataType = DataType.Int;
                            return (false);
                    }
                    break;
            }
            return (true);
        }

        /// <summary>
        /// 指定した型に合わせるのに必要となる数値表現範囲情報を取得する
        /// </summary>
        /// <param name="modelDataType">モデルデータタイプ</param>
        /// <returns>置き換えが必要な場合はdatatypeで利用できる値、不要な場合は空文字</returns>
        public static string GetDataTypeRangeErrMsg(ModelDataType modelDataType)
        {
            // Lists the DataType values allowed for the model type, formatted from the enum member
            // names: integer types give "Int/Select/Char", Boolean gives "Int/Select", and all
            // others give "".
            switch (modelDataType)
            {
                case ModelDataType.Int8:
                case ModelDataType.UInt8:
                case ModelDataType.Int16:
                case ModelDataType.UInt16:
                case ModelDataType.Int32:
                case ModelDataType.UInt32:
                    return (string.Format("{0}/{1}/{2}", DataType.Int, DataType.Select, DataType.Char));
                case ModelDataType.Boolean:
                    return (string.Format("{0}/{1}", DataType.Int, DataType.Select));
                default:
                    return (string.Empty);
            }
        }

        /// <summary>
        /// 指定したDataTypeの値に対応したDataTypeを返す
        /// </summary>
        /// <param name="modelDataType">モデルデータタイプ</param>
        /// <returns>整数型・ブール型ならDataType.Int、それ以外はDataType.Real</returns>
        public static DataType GetDataType(ModelDataType modelDataType)
        {
            try
            {
                // Boolean and every integer model type give Int; Double, Single, FixedPoint and
                // any other value fall through to Real.
                switch (modelDataType)
                {
                    case ModelDataType.Boolean:
                    case ModelDataType.Int8:
                    case ModelDataType.UInt8:
                    case ModelDataType.Int16:
                    case ModelDataType.UInt16:
                    case ModelDataType.Int32:
                    case ModelDataType.UInt32:
                        return (DataType.Int);
                }
            }
            catch (Exception)
            {
            }
            return (DataType.Real);
        }

        /// <summary>
        /// データのタイプから数値範囲の上限値を取得
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <returns>開始値境界値を考慮した、上限の値</returns>
        public static double GetUpperLimit(ModelDataType modelDataType, FixedPointDefinition fixedPoint)
        {
            return (GetLimit(modelDataType, fixedPoint, true));
        }

        /// <summary>
        /// データのタイプから数値範囲の下限値を取得
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <returns>開始値境界値を考慮した、下限の値</returns>
        public static double GetLowerLimit(ModelDataType modelDataType, FixedPointDefinition fixedPoint)
        {
            return GetLimit(modelDataType, fixedPoint, false);
        }

        /// <summary>
        /// データのタイプから数値範囲の上下限値を取得
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <param name="upper">上限値が求めたいならtrue, 下限値が求めたいならfalse</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <returns>開始値境界値を考慮した、上もしくは下の値</returns>
        public static double GetLimit(ModelDataType modelDataType, FixedPointDefinition fixedPoint, bool upper = true)
        {
            // Integer and Boolean types have fixed limits; for example, Int16 gives -32768 and
            // 32767. FixedPoint takes the limits of its definition when one is passed. FixedPoint
            // without a definition, and every other type including Single and Double, get the
            // default of minus or plus 1000000000.
            switch (modelDataType)
            {
                case ModelDataType.Int8:
                    return (upper ? K_INT8_UPPERLIMIT : K_INT8_LOWERLIMIT);
                case ModelDataType.UInt8:
                    return (upper ? K_UINT8_UPPERLIMIT : K_UINT8_LOWERLIMIT);
                case ModelDataType.Int16:
                    return (upper ? K_INT16_UPPERLIMIT : K_INT16_LOWERLIMIT);
                case ModelDataType.UInt16:
                    return (upper ? K_UINT16_UPPERLIMIT : K_UINT16_LOWERLIMIT);
                case ModelDataType.Int32:
                    return (upper ? K_INT32_UPPERLIMIT : K_INT32_LOWERLIMIT);
                case ModelDataType.UInt32:
                    return (upper ? K_UINT32_UPPERLIMIT : K_UINT32_LOWERLIMIT);
                case ModelDataType.Boolean:
                    return (upper ? K_BOOLEAN_UPPERLIMIT : K_BOOLEAN_LOWERLIMIT);
                case ModelDataType.FixedPoint:
                    if (fixedPoint != null)
                    {
                        return(upper ? fixedPoint.UpperLimit : fixedPoint.LowerLimit);
                    }
                    return (upper ? K_DEFAULT_UPPERLIMIT : K_DEFAULT_LOWERLIMIT);
                default:
                    return (upper ? K_DEFAULT_UPPERLIMIT : K_DEFAULT_LOWERLIMIT);
            }
        }

        /// <summary>
        /// 指定したデータのタイプより、上限値の値が正しい値かどうか調べテキストボックスに表示する値が適切なら返し、不適切なら適切な値を返す
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <param name="upperLimit">入力された値、適切な値なら取得した値が返却値で格納される、不適切な値なら適切な値が返却値で格納される</param>
        /// <returns>適切な値ならtrue, そうでなければfalse</returns>
        public static bool ValidateUpperLimit(ModelDataType modelDataType, FixedPointDefinition fixedPoint, ref double upperLimit)
        {
            return(ValidateLimit(modelDataType, fixedPoint, ref upperLimit));
        }
        
        /// <summary>
        /// 指定したデータのタイプより、下限値の値が正しい値かどうか調べテキストボックスに表示する値が適切なら返し、不適切なら適切な値を返す
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <param name="lowerLimit">入力された値、適切な値なら取得した値が返却値で格納される、不適切な値なら適切な値が返却値で格納される</param>
        /// <returns>適切な値ならtrue, そうでなければfalse</returns>
        public static bool ValidateLowerLimit(ModelDataType modelDataType, FixedPointDefinition fixedPoint, ref double lowerLimit)
        {
            return (ValidateLimit(modelDataType, fixedPoint, ref lowerLimit, false));
        }

        /// <summary>
        /// 指定したデータのタイプより、上限値もしくは下限値の値が正しい値かどうか調べテキストボックスに表示する値が適切なら返し、不適切なら適切な値を返す
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <param name="limit">入力された値、適切な値なら取得した値が返却値で格納される、不適切な値なら適切な値が返却値で格納される</param>
        /// <param name="upper">上限値が求めたいならtrue, 下限値が求めたいならfalse</param>
        /// <returns>適切な値ならtrue, そうでなければfalse</returns>
        public static bool ValidateLimit(ModelDataType modelDataType, FixedPointDefinition fixedPoint, ref double limit, bool upper = true)
        {
            try
            {
                // Each type checks the value against its own inclusive range. An out-of-range
                // value is replaced by the bound that upper names, whichever side the value lay
                // on, and false is returned. Example: Int8 with upper true and -200 sets the limit
                // to 127. NaN fails every check and is replaced the same way.
                switch (modelDataType)
                {
                    case ModelDataType.Single:
                        if (ValidateSingle(limit) == false)
                        {
                            // Single falls back to float.MaxValue or float.MinValue, not to the
                            // constant range message values.
                            limit = upper ? float.MaxValue : float.MinValue;
                            return (false);
                        }
                        break;
                    case ModelDataType.Int8:
                        if (ValidateInt8(limit) == false)
                        {
                            limit = upper ? K_INT8_UPPERLIMIT : K_INT8_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.UInt8:
                        if (ValidateUInt8(limit) == false)
                        {
                            limit = upper ? K_UINT8_UPPERLIMIT : K_UINT8_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.Int16:
                        if (ValidateInt16(limit) == false)
                        {
                            limit = upper ? K_INT16_UPPERLIMIT : K_INT16_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.UInt16:
                        if (ValidateUInt16(limit) == false)
                        {
                            limit = upper ? K_UINT16_UPPERLIMIT : K_UINT16_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.Int32:
                        if (ValidateInt32(limit) == false)
                        {
                            limit = upper ? K_INT32_UPPERLIMIT : K_INT32_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.UInt32:
                        if (ValidateUInt32(limit) == false)
                        {
                            limit = upper ? K_UINT32_UPPERLIMIT : K_UINT32_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.Boolean:
                        if (ValidateBoolean(limit) == false)
                        {
                            limit = upper ? K_BOOLEAN_UPPERLIMIT : K_BOOLEAN_LOWERLIMIT;
                            return (false);
                        }
                        break;
                    case ModelDataType.FixedPoint:
                        // With a null fixedPoint, ValidateFixedPoint throws a
                        // NullReferenceException; the catch below turns it into false and leaves
                        // limit as given.
                        if (ValidateFixedPoint(limit, fixedPoint) == false)
                        {
                            // A failing fixed-point value takes the bound of its own definition.
                            limit = upper ? fixedPoint.UpperLimit : fixedPoint.LowerLimit;
                            return (false);
                        }
                        break;
                    // Double has no range check and always passes; any type not listed returns
                    // false without changing limit.
                    case ModelDataType.Double:
                        break;
                    default:
                        return (false);
                }
                return (true);
            }
            catch (Exception)
            {
            }
            return (false);
        }

        /// <summary>
        /// データのタイプから写像しているテキストを取得
        /// </summary>
        /// <param name="modelDataType">対象のデータのタイプ</param>
        /// <returns>指定されたデータ型から写像されているテキスト</returns>
        public static string GetModelDataTypeText(ModelDataType modelDataType)
        {
            // Returns the DataTypeDefinition spelling of the type; for example, UInt16 gives
            // "uint16". Unlisted values give "".
            switch (modelDataType)
            {
                case ModelDataType.Double:
                    return (K_DATATYPE_DOUBLE);
                case ModelDataType.Single:
                    return (K_DATATYPE_SINGLE);
                case ModelDataType.Int8:
                    return (K_DATATYPE_INT8);
                case ModelDataType.UInt8:
                    return (K_DATATYPE_UINT8);
                case ModelDataType.Int16:
                    return (K_DATATYPE_INT16);
                case ModelDataType.UInt16:
                    return (K_DATATYPE_UINT16);
                case ModelDataType.Int32:
                    return (K_DATATYPE_INT32);
                case ModelDataType.UInt32:
                    return (K_DATATYPE_UINT32);
                case ModelDataType.Boolean:
                    return (K_DATATYPE_BOOLEAN);
                case ModelDataType.FixedPoint:
                    return (K_DATATYPE_FIXEDPOINT);
            }
            return (string.Empty);
        }
        
        /// <summary>
        /// 指定した型に合わせるのに必要となる値のエラーメッセージを取得する
        /// </summary>
        /// <param name="modelDataType">チェックするるためのデータ型</param>
        /// <param name="fixedPoint">修正した固定小数点プロパが格納されたオブジェクト</param>
        /// <returns>エラーの場合はエラーメッセージ、問題ない場合は空文字列</returns>
        public static string GetModelDataTypeRangeErrMsg(ModelDataType modelDataType, FixedPointDefinition fixedPoint = null)
        {
            // The fixed ranges are constant messages. FixedPoint is formatted from its definition
            // with the current culture, for example "-10 <= x <= 10", and is dereferenced here, so
            // it needs a non-null fixedPoint. Double and other types give "".
            switch (modelDataType)
            {
                case ModelDataType.Single:
                    return (K_DATATYPERANGE_SINGLE);
                case ModelDataType.Int8:
                    return (K_DATATYPERANGE_INT8);
                case ModelDataType.UInt8:
                    return (K_DATATYPERANGE_UINT8);
                case ModelDataType.Int16:
                    return (K_DATATYPERANGE_INT16);
                case ModelDataType.UInt16:
                    return (K_DATATYPERANGE_UINT16);
                case ModelDataType.Int32:
                    return (K_DATATYPERANGE_INT32);
                case ModelDataType.UInt32:
                    return (K_DATATYPERANGE_UINT32);
                case ModelDataType.Boolean:
                    return (K_DATATYPERANGE_BOOLEAN);
                case ModelDataType.FixedPoint:
                    return (string.Format("{0} <= x <= {1}", fixedPoint.LowerLimit, fixedPoint.UpperLimit));
            }
            return (string.Empty);
        }

        /// <summary>
        /// SingleでOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:SingleでOK</returns>
        public static bool ValidateSingle(double value)
        {
            // Both bounds are inclusive: float.MaxValue itself passes and 3.5E+38 fails, and NaN
            // fails because every comparison with it is false. The integer checks below test only
            // the range, not for whole numbers, so 1.5 passes ValidateInt8.
            return (float.MinValue <= value && value <= float.MaxValue);
        }

        /// <summary>
        /// int8でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:int8でOK</returns>
        public static bool ValidateInt8(double value)
        {
            return (K_INT8_LOWERLIMIT <= value && value <= K_INT8_UPPERLIMIT);
        }

        /// <summary>
        /// UInt8でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:UInt8でOK</returns>
        public static bool ValidateUInt8(double value)
        {
            return (K_UINT8_LOWERLIMIT <= value && value <= K_UINT8_UPPERLIMIT);
        }

        /// <summary>
        /// int16でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:int16でOK</returns>
        public static bool ValidateInt16(double value)
        {
            return (K_INT16_LOWERLIMIT <= value && value <= K_INT16_UPPERLIMIT);
        }

        /// <summary>
        /// UInt16でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:UInt16でOK</returns>
        public static bool ValidateUInt16(double value)
        {
            return (K_UINT16_LOWERLIMIT <= value && value <= K_UINT16_UPPERLIMIT);
        }

        /// <summary>
        /// int32でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:int32でOK</returns>
        public static bool ValidateInt32(double value)
        {
            return (K_INT32_LOWERLIMIT <= value && value <= K_INT32_UPPERLIMIT);
        }

        /// <summary>
        /// UInt32でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:UInt32でOK</returns>
        public static bool ValidateUInt32(double value)
        {
            return (K_UINT32_LOWERLIMIT <= value && value <= K_UINT32_UPPERLIMIT);
        }

        /// <summary>
        /// BooleanでOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <returns>true:BooleanでOK</returns>
        public static bool ValidateBoolean(double value)
        {
            return (K_BOOLEAN_LOWERLIMIT <= value && value <= K_BOOLEAN_UPPERLIMIT);
        }

        /// <summary>
        /// 固定小数点型でOKか判定
        /// </summary>
        /// <param name="value">判定したい値</param>
        /// <param name="fixedPoint">判定したい固定小数点型</param>
        /// <returns>true:固定小数点型でOK</returns>
        public static bool ValidateFixedPoint(double value, FixedPointDefinition fixedPoint)
        {
            // fixedPoint must not be null; the inclusive bounds come straight from its LowerLimit
            // and UpperLimit.
            return (fixedPoint.LowerLimit <= value && value <= fixedPoint.UpperLimit);
        }       

        /// <summary>
        /// 文字列中のカンマをアンダーバーに置き換える
        /// </summary>
        /// <param name="text">対象文字列</param>
        /// <returns>置き換え後文字列</returns>
        public static string ReplaceComma(string text)
        {
            // Example: "a,b,c" gives "a_b_c"; null text throws.
            return(text.Replace(',', '_'));
        }

        /// <summary>
        /// 指定したデータのタイプに値のDataTypeを返す
        /// </summary>
        /// <param name="dataType">指定したデータのタイプ</param>
        /// <returns>指定したデータのタイプに対応したデータ区分</returns>
        public static DataType GetDataType(string dataType)
        {
            // Matches the definition strings exactly and case-sensitively: "Long" gives Int,
            // "Select" gives Select and "Char" gives Char. Anything else, including "long" and
            // null, gives Real.
            switch (dataType)
            {
                case K_DATATYPE_LONG:
                    return DataType.Int;
                case K_DATATYPE_SELECT:
                    return DataType.Select;
                case K_DATATYPE_CHAR:
                    return DataType.Char;
            }
            return DataType.Real;
        }

        /// <summary>
        /// 区切り文字で区切った文字列から指定位置の要素を切り出す処理
        /// </summary>
        /// <param name="text">対象文字列</param>
        /// <param name="punctuator">句読点</param>
        /// <param name="position">区切られた位置</param>
        /// <returns>指定した位置の文字列</returns>
        public static string ExtractString(string text, string punctuator, int position)
        {
            try
            {
                // Splits on the whole punctuator string, keeping empty fields, and position counts
                // from 1. Example: "x,\ty" with "," and 2 gives "y", with the leading tab trimmed.
                // Position 0 indexes -1 and throws; that, like a null text, ends in the catch and
                // gives "".
                var strSplit = text.Split(new[] { punctuator }, StringSplitOptions.None);

                int TruePosition = position - 1;	// 配列番号調整用

                // A position past the last field gives "".
                if (strSplit.Length > TruePosition)	// 要素数を超えていないかをチェック
                {
                    return (strSplit[TruePosition].TrimStart('\x0009'));
                }
            }
            catch (Exception)
            {
            }
            return (string.Empty);
        }

        /// <summary>
        /// 配列要素名を抽出
        /// </summary>
        /// <param name="name">対象となる配列要素名</param>
        /// <returns>切り取った配列要素名</returns>
        public static string GetArrayTitle(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return (string.Empty);
            }
            var title = string.Empty;
            var suffix = string.Empty;
            // ExtractArrayName returns false only for an empty name, which was already excluded
            // above, so the title comes from it. A name without '[' gives the name itself.
            if (ExtractArrayName(name, out title, out suffix))
            {
                return (title);
            }
            return (name);
        }

        /// <summary>
        /// 配列要素名から添え字を抽出
        /// </summary>
        /// <param name="name">対象となる配列要素名</param>
        /// <returns>添え字</returns>
        public static string GetArraySuffix(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return (string.Empty);
            }
            var title = string.Empty;
            var suffix = string.Empty;
            if (ExtractArrayName(name, out title, out suffix))
            {
                return (suffix);
            }
            return (string.Empty);
        }

        /// <summary>
        /// 配列名をタイトルと添え字に分ける
        /// </summary>
        /// <param name="name">配列名</param>
        /// <param name="title">配列名のタイトル</param>
        /// <param name="suffix">配列の添え字</param>
        /// <returns>配列名が空ならfalse、それ以外はtrue</returns>
        public static bool ExtractArrayName(string name, out string title, out string suffix)
        {
            title = name;
            suffix = string.Empty;

            if (string.IsNullOrEmpty(name))
            {
                return (false);
            }

            // Splits at the first '[': "prm[2][3]" gives title "prm" and suffix "[2][3]". Without
            // '[' the title is the whole name, the suffix is empty, and the result is still true.
            var searchIndex = name.IndexOf("[");
            if (searchIndex > -1)
            {
                title = name.Substring(0, searchIndex);
                suffix = name.Substring(searchIndex);
            }

            return (true);
        }

        /// <summary>
        /// ModelDefFile内のIDからモデルIndexを取得する処理
        /// </summary>
        /// <param name="iDInSource">ModelDefFile内のIDの文字列</param>
        /// <returns>モデルIndex</returns>
        public static int GetModelIndex(string iDInSource)
        {
            if (string.IsNullOrEmpty(iDInSource))
            {
                return (-1);
            }
            // Takes the part before the first '.' and drops its first character, the model prefix:
            // "m3.sys1.b5" gives 3. A part that is not numeric after that character throws
            // FormatException, which is not caught.
            return (Convert.ToInt32(iDInSource.Split(new[] { "." }, StringSplitOptions.None)[0].Substring(1)));
        }

        /// <summary>
        /// バスオブジェクトインデックス文字列に囲まれる配列部分を分割して返す
        /// </summary>
        /// <remarks>
        /// 移植メモ：
        ///    宣言部＝collect_variables_by_bit_field_GetBusObjIdx
        ///    機能
        ///    ・バスオブジェクトのBusObjectLable文字列（{[0]}形式）を引数として、主キーの配列要素インデックスを戻り値の配列に格納する。
        /// </remarks>
        /// <param name="busObjIdx">バスオブジェクトのBusObjectLable文字列（{[0]}形式）</param>
        /// <returns>配列に格納した主キーの配列要素インデックス</returns>
        public static int[] GetBusObjectIndex(string busObjIdx)
        {
            if (string.IsNullOrEmpty(busObjIdx))
            {
                // Null or empty input gives an empty array.
                return (new int[] { });
            }

            // Example: "{[0], [2]}" splits into "{[0]" and " [2]}", which the trim reduces to "0"
            // and "2", giving [0, 2]. An element that is empty after trimming makes
            // Convert.ToInt32 throw FormatException.
            var busObjIdxArray = busObjIdx.Split(',');
            var trimChars = new char[] { '{', '}', ' ', '[', ']' };

            var callBackList = new List<int>();

            if (busObjIdxArray.Length > 0)
            {
                foreach (var idx in busObjIdxArray)
                {
                    callBackList.Add(Convert.ToInt32(idx.Trim(trimChars)));
                }
            }
            return (callBackList.ToArray());
        }

        /// <summary>
        /// 配列要素から配列要素の添え字を取得
        /// </summary>
        /// <param name="rowSize">行数</param>
        /// <param name="columnSize">列数</param>
        /// <param name="arrayIndex">配列インデックス(1オリジン)</param>
        /// <param name="rtwFileVersion">RTWFile Version</param>
        /// <returns>配列要素間の添え字 または 範囲外時は空文字</returns>
        public static string GetArraySuffix(int rowSize, int columnSize, int arrayIndex, Version rtwFileVersion)
        {
            var index = arrayIndex - 1;

            // A row or column vector takes a single zero-based index: arrayIndex 3 gives "[2]".
            if (rowSize == 1 || columnSize == 1)        // 行数と列数のどちらかが1(列ベクトルまたは行ベクトル)なら
            {
                return (string.Format("[{0}]", index)); // [Index]
            }

            var row = -1;
            var column = -1;

            // RTWFileRev4.1対応
            if (rtwFileVersion < RTWFileVer_4_1)
            {
                // Before RTW file version 4.1, elements are numbered row by row; from 4.1 on,
                // column by column. Example with 2 rows, 3 columns and arrayIndex 5 (index 4):
                // before 4.1, row 1 and column 1 give "[1][1]"; from 4.1, row 0 and column 2 give
                // "[0][2]".
                row = index / columnSize;       // [行Index]
                column = index % columnSize;        // [列Index]
            }
            else if (rtwFileVersion >= CommonUtil.RTWFileVer_4_1)
            {
                row = index % rowSize;
                column = index / rowSize;
            }
            // Catches an arrayIndex of 0, whose index of -1 gives column -1 before 4.1 and row -1
            // from 4.1 on. The result is then "" instead of a negative subscript.
            if (row > -1 && column > -1)            // 行列が範囲内なら
            {
                return (string.Format("[{0}][{1}]", row, column));
            }
            return (string.Empty);
        }

        /// <summary>
        /// 配列要素から配列要素の添え字を取得(ID生成用)
        /// </summary>
        /// <param name="rowSize">行数</param>
        /// <param name="columnSize">列数</param>
        /// <param name="arrayIndex">配列インデックス(1オリジン)</param>
        /// <param name="rtwFileVersion">RTWFile Version</param>
        /// <returns>配列要素間の添え字 または 判定できない時は空文字</returns>
        public static string GetArraySuffixForID(int rowSize, int columnSize, int arrayIndex, Version rtwFileVersion)
        {
            var index = arrayIndex - 1;

            if (rowSize == 1 || columnSize == 1)        // 行数と列数のどちらかが1(列ベクトルまたは行ベクトル)なら
            {
                return (string.Format("[{0}]", index)); // [Index]
            }

            // RTWFileRev4.1対応
            if (rtwFileVersion < RTWFileVer_4_1)
            {
                // Uses the same row-by-row split as GetArraySuffix for versions before 4.1, but
                // from 4.1 on a matrix element keeps its flat zero-based index: 2 rows, 3 columns
                // and arrayIndex 5 give "[4]". No range check is made, so arrayIndex 0 gives
                // "[-1]" for a vector.
                var row = index / columnSize;          // [行Index]
                var column = index % columnSize;        // [列Index]

                return (string.Format("[{0}][{1}]", row, column));
            }
            else if (rtwFileVersion >= CommonUtil.RTWFileVer_4_1)
            {
                return (string.Format("[{0}]", index));
            }
            return (string.Empty);
        }

        /// <summary>
        /// 配列要素から配列要素の添え字を取得
        /// </summary>
        /// <remarks>
        /// 移植メモ：
        ///    宣言部＝gen_solution1_sigprm_access_c_ar_away_t_prm_gen_prm_blknum
        ///    機能
        ///    ・行数・列数・配列要素インデックスから配列要素の添え字を取得
        /// </remarks>
        /// <param name="rowSize">行数</param>
        /// <param name="columnSize">列数</param>
        /// <param name="arrayIndex">配列インデックス(1オリジン)</param>
        /// <returns>配列要素間の添え字</returns>
        public static string GetArraySuffix(int rowSize, int columnSize, int arrayIndex)
        {
            var index = arrayIndex - 1;

            // Only rowSize 1 counts as a vector here, and everything else is split row by row. A 3
            // by 1 column with arrayIndex 2 gives "[1][0]", and a columnSize of 0 with more than
            // one row throws DivideByZeroException.
            if (rowSize == 1)
            {
                return (string.Format("[{0}]", index));
            }

            var row = index / columnSize;          // [行Index]
            var column = index % columnSize;        // [列Index]

            return (string.Format("[{0}][{1}]", row, column));
        }

        /// <summary>
        /// 指定した文字列が数値変換できるかを検査する
        /// </summary>
        /// <param name="expression">文字列</param>
        /// <returns>変換できるならtrue</returns>
        public static bool IsNumeric(object expression)
        {
            double retNum;
            // Convert.ToString turns null into "", which fails to parse; the parse uses the
            // current culture.
            return (double.TryParse(Convert.ToString(expression), out retNum));
        }

        /// <summary>
        /// 指定した値が整数かどうか判定する
        /// </summary>
        /// <param name="value">指定した値</param>
        /// <returns>切捨てなしならtrue、切り捨て有りの場合はfalse</returns>
        public static bool IsInteger(double value)
        {
            // Example: 3.0 gives true and 3.5 gives false; NaN and the infinities give false,
            // because x % 1 is NaN for them.
            return (value % 1 == 0);
        }

        /// <summary>
        /// RTWFile Versionを抽出
        /// </summary>
        /// <param name="version">VersionInfo</param>
        /// <returns>RTWFile Version</returns>
        public static string ExtractRTWFileVersion(string version)
        {
            try
            {
                var strBuilder = new StringBuilder();
                // The pattern needs a digit at the start, after optional white space, so text that
                // does not start that way gives "". Examples: "4.1 (x)" gives "4.1", "5" gives
                // "5.0", and "4.1.2a" gives "4.1.2"; the trailing non-space part is matched but
                // not used.
                var regex1 = new Regex(K_RTWFILEVER_REGEX_PATTERN);
                var match1 = regex1.Match(version);
                if (match1.Success)
                {
                    strBuilder.Append(match1.Groups[K_RTWFILEVER_REGEX_MAJOR].Value);
                    if (match1.Groups[K_RTWFILEVER_REGEX_MINOR].Success)
                    {
                        strBuilder.Append(".");
                        strBuilder.Append(match1.Groups[K_RTWFILEVER_REGEX_MINOR].Value);
                    }
                    else
                    {
                        // A missing minor part is written as ".0" so the result can be parsed by
                        // the Version constructor in GetRTWFileVersion, which needs at least a
                        // major and a minor part.
                        strBuilder.Append(".0");
                    }
                    if (match1.Groups[K_RTWFILEVER_REGEX_BUILD].Success)
                    {
                        strBuilder.Append(".");
                        strBuilder.Append(match1.Groups[K_RTWFILEVER_REGEX_BUILD].Value);
                    }
                    if (match1.Groups[K_RTWFILEVER_REGEX_REVISION].Success)
                    {
                        strBuilder.Append(".");
                        strBuilder.Append(match1.Groups[K_RTWFILEVER_REGEX_REVISION].Value);
                    }
                }
                return (strBuilder.ToString());
            }
            catch (Exception)
            {
            }
            // A null version makes Regex.Match throw, which ends here with "".
            return (string.Empty);
        }

        /// <summary>
        /// パスの絶対化
        /// </summary>
        /// <remarks>
        /// WPF移植メモ：.NET Frameworkの差分によりUtilの.Configuration.SolutionPathを使用できない。
        /// </remarks>
        /// <param name="directoryPath">基準パス</param>
        /// <param name="filePath">対象のファイルパス</param>
        /// <returns>絶対パスで表現されたファイルパス</returns>
        public static string GetAbsoluteFilePath(string directoryPath, string filePath)
        {
            // An empty file path gives "", an empty base leaves the path unchanged, and a rooted
            // path is returned as it is; only a relative path is combined with the base.
            if (string.IsNullOrEmpty(filePath))
            {
                return (string.Empty);
            }
            if (string.IsNullOrEmpty(directoryPath))
            {
                return (filePath);
            }
            if (Path.IsPathRooted(filePath))
            {
                return (filePath);
            }
            return (Path.Combine(directoryPath, filePath));
        }

        /// <summary>
        /// パスの相対化
        /// </summary>
        /// <remarks>
        /// WPF移植メモ：.NET Frameworkの差分によりUtilの.Configuration.SolutionPathを使用できない。
        /// </remarks>
        /// <param name="directoryPath">基準パス</param>
        /// <param name="filePath">絶対パスで表現されたファイルパス</param>
        /// <returns>基準パスからの相対パス(基準パス配下でなければ指定したファイルパス)</returns>
        public static string GetRelativeFilePath(string directoryPath, string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return (string.Empty);
            }
            if (string.IsNullOrEmpty(directoryPath))
            {
                return (filePath);
            }
            // The separator keeps a sibling folder with a longer name from matching. Base
            // "C:\proj" does not strip "C:\project\a.txt", while "C:\proj\sub\a.txt" gives
            // "sub\a.txt". The prefix comparison is case-sensitive.
            if (!directoryPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                directoryPath += Path.DirectorySeparatorChar.ToString();
            }
            if (filePath.StartsWith(directoryPath))
            {
                return (filePath.Remove(0, directoryPath.Length));
            }
            return (filePath);
        }

        /// <summary>
        /// CaseRunアプリで利用できるフォルダ名を返す
        /// </summary>
        /// <param name="folderName">指定したフォルダ名</param>
        /// <returns>アプリケーション内で利用できる名前(末尾+_)がつくかもしれないフォルダ名</returns>
        public static string GetAvailableFolderName(string folderName)
        {
            try
            {
                var path = ADXPRTSFolderPath;
                // Underscores are appended until no folder of that name exists under AD-XPRTS: if
                // "M1" and "M1_" exist, "M1__" is returned. When AD-XPRTS itself is missing, or
                // anything throws, the name comes back as it stands at that point.
                if (Directory.Exists(path))
                {
                    // すでにフォルダ名があるなら(末尾に_をつける)
                    while (Directory.Exists(Path.Combine(path, folderName)))
                    {
                        folderName = folderName + "_";
                    }
                }
            }
            catch (Exception)
            {
            }
            return (folderName);
        }

        /// <summary>
        /// 文字列内にUnicode記法で表現された文字があったら表現を戻すメソッド
        /// </summary>
        /// <param name="text">対象文字列</param>
        /// <returns>エスケープシーケンスをもとの文字に戻した文字列</returns>
        public static string Unescape(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return (string.Empty);
            }

            return (Regex.Unescape(text));
        }

        /// <summary>
        /// MATLAB命名法に従った文字列をかえす
        /// </summary>
        /// <param name="name">命名法に従った名称</param>
        /// <returns>変換後文字列</returns>
        public static string GetMATLABStyleName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return (string.Empty);
            }
            try
            {
                var retBuilder = new StringBuilder();
                // The Shift_JIS byte count decides which characters are filtered. Characters that
                // take two bytes, such as kanji, are appended unchanged, and only single-byte ones
                // are examined.
                var encoding = System.Text.Encoding.GetEncoding("Shift_JIS");

                for (int i = 0; i < name.Length; i++)
                {
                    var targetChar = name.Substring(i, 1);

                    if (encoding.GetByteCount(targetChar) == 1)
                    {
                        char convChar = Convert.ToChar(targetChar);
                        int convInt = convChar;

                        // Digits, ASCII letters and '_' pass, and every other single-byte
                        // character with a code up to 254 becomes '_'. Single-byte characters with
                        // higher codes are kept unchanged.
                        if (0 <= convInt && convInt <= 47)      // SPACE [!”#$%'&()*+, -./]
                        {
                            convInt = -1;
                        }
                        else if (58 <= convInt && convInt <= 64)
                        {
                            convInt = -1;
                        }
                        else if (91 <= convInt && convInt <= 94)
                        {
                            convInt = -1;                       // ^ [\]^
                        }
                        else if (convInt == 96)                 // ` [`]
                        {
                            convInt = -1;
                        }
                        else if (123 <= convInt && convInt <= 254)          
                        {
                            convInt = -1;                       // lowerASCII [{|}~]
                        }
                        targetChar = convInt < 0 ? "_" : convChar.ToString();

                        // 除いた後に先頭の要素の場合は除く
                        if (targetChar == "_")
                        {
                            // A '_', whether produced or original, is dropped at the start and
                            // after another '_', so runs collapse to one. Example: " a--b_" gives
                            // "a_b" once the trailing '_' is removed below.
                            if(retBuilder.Length == 0)
                            {
                                targetChar = "";
                            }
                            else if (retBuilder[retBuilder.Length - 1] == '_')
                            {
                                targetChar = "";
                            }
                        }
                    }

                    if(!string.IsNullOrEmpty(targetChar))
                    {
                        retBuilder.Append(targetChar);
                    }
                }

                // 末尾がアンダーバーなら消す
                if(retBuilder.Length > 0)
                {
                    // Runs were already collapsed, so at most one trailing '_' can exist and
                    // removing one is enough.
                    if (retBuilder[retBuilder.Length - 1] == '_')
                    {
                        retBuilder.Remove(retBuilder.Length - 1, 1);
                    }
                }
                
                return (retBuilder.ToString());
            }
            catch (Exception)
            {
            }
            // Any exception gives an empty string rather than a partial name.
            return (string.Empty);
        }

        /// <summary>
        /// 文字列の左から数値部分を抽出
        /// </summary>
        /// <param name="text">対象文字列</param>
        /// <returns>抜き出した数値部分</returns>
        public static string GetNumericTextLeft(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return (string.Empty);
            }
            var num = 0;
            for (int i = 0; i < text.Length; i++)
            {
                int left = text[i];
                // Stops at the first character that is not '0' to '9', and num holds the length of
                // the digit run: "12ab" gives "12", and "a12" gives "".
                if (left < 48 || left > 57)
                {
                    break;
                }
                num = i + 1;
            }
            if (num > 0)
            {
                return (text.Substring(0, num));
            }
            return (string.Empty);
        }

        /// <summary>
        /// モデルフォルダのFullPathを返す
        /// </summary>
        /// <param name="moduleID">ModuleID</param>
        /// <returns>ModuleIDから考えたModelFolderのフルパス</returns>
        public static string GetModelFolderPath(string moduleID)
        {
            // Example: module "M1" gives the folder M1Model under AD-XPRTS, and GetIOFolderPath
            // adds "IO" to that.
            var moduleFolder = moduleID + K_MODELFOLDERSUFFIX;
            return (Path.Combine(ADXPRTSFolderPath, moduleFolder));
        }

        /// <summary>
        /// IOフォルダのFullPathを返す
        /// </summary>
        /// <param name="moduleID">ModuleID</param>
        /// <returns>ModuleIDから考えたIOフォルダのフルパス</returns>
        public static string GetIOFolderPath(string moduleID)
        {
            return ( Path.Combine(GetModelFolderPath(moduleID), K_IODIRECTRY));
        }
        #endregion

        #region EncodedChar編集関連
        /// <summary>
        /// 編集不可の文字を含む文字列の編集不可の文字の部分を編集可能な文字列に置き換える処理
        /// </summary>
        /// <remarks>
        /// WPF移植メモ：ConfigurationファイルのEncodCharの部分を入力する
        /// </remarks>
        /// <param name="text">置き換えたい修飾子を含んだ文字</param>
        /// <param name="prohibitChars">修飾子規定文字列(Reg.TextEncoding.ModelName,Reg.TextEncoding.ParameterNameの値		半角文字の文字コードを列挙した文字列）</param>
        /// <param name="newValue">修飾子へ置換する文字</param>
        /// <returns>修飾子を置き換えた文字列</returns>
        public static string GetReplacedText(string text, string[] prohibitChars, string newValue)
        {
            if (string.IsNullOrEmpty(text))
            {
                return (string.Empty);
            }
            foreach (var prohibitChar in prohibitChars)
            {
                if (!string.IsNullOrEmpty(prohibitChar))
                {
                    Byte code = 0;
                    // Unlike ReplaceProhibitedChar, entries are parsed as bytes, so codes outside
                    // 0 to 255 are skipped instead of throwing; empty text gives "" before any
                    // replacement.
                    if (Byte.TryParse(prohibitChar, out code))
                    {
                        string targetString = Encoding.ASCII.GetString(new[] { code });
                        text = text.Replace(targetString, newValue);
                    }
                }
            }
            return (text);
        }
        #endregion

        /// <summary>
        /// モデル実行バイナリファイルのパスを取得
        /// </summary>
        /// <param name="systemDefinition">モデル定義</param>
        /// <returns>モデル実行バイナリファイルのパス (失敗時はstring.Empty)</returns>
        public static string GetModelExecutableFilePath(SystemDefinition systemDefinition)
        {
            if (systemDefinition == null)
            {
                return (string.Empty);
            }

            // Each missing piece, either a null definition or an empty executable file name, gives
            // "", so GetModelInfoFilePath has only that one value to test.
            string modelFolderPath = GetModelFolderPath(systemDefinition.ModuleID);
            if (string.IsNullOrEmpty(modelFolderPath))
            {
                return (string.Empty);
            }

            string modelExecutableFile = systemDefinition.ModelExecutableFile;
            if (string.IsNullOrEmpty(modelExecutableFile))
            {
                return (string.Empty);
            }

            return (Path.Combine(modelFolderPath, modelExecutableFile));
        }

        /// <summary>
        /// モデル情報ファイルのパスを取得
        /// </summary>
        /// <param name="systemDefinition">モデル定義</param>
        /// <returns>モデル情報ファイルのパス (失敗時はstring.Empty)</returns>
        public static string GetModelInfoFilePath(SystemDefinition systemDefinition)
        {
            string modelExecutableFilePath = GetModelExecutableFilePath(systemDefinition);
            if (string.IsNullOrEmpty(modelExecutableFilePath))
            {
                return (string.Empty);
            }

            // Only the extension changes: "M1Model\run.x" becomes "M1Model\run.info".
            return (Path.ChangeExtension(modelExecutableFilePath, K_FILEEXTENSION_INFO));
        }

        /// <summary>
        /// モデル実行ファイルのパスを取得 (driver information: the RT_MODULE_PATH file in the module's model folder)
        /// </summary>
        public static string GetModelExecutableFilePath(calneNixInformation.ADXPRTSCommInfo aDXPRTSCommInfo)
        {
            if (aDXPRTSCommInfo == null || string.IsNullOrEmpty(aDXPRTSCommInfo.RealTimeModulePath))
            {
                return (string.Empty);
            }

            string modelFolderPath = GetModelFolderPath(aDXPRTSCommInfo.ModuleID);
            if (string.IsNullOrEmpty(modelFolderPath))
            {
                return (string.Empty);
            }

            // Only the file name of RealTimeModulePath is kept, and its folder is replaced by the
            // module's model folder, so "D:\tmp\run.x" with module "M1" gives
            // AD-XPRTS\M1Model\run.x.
            return (Path.Combine(modelFolderPath, Path.GetFileName(aDXPRTSCommInfo.RealTimeModulePath)));
        }

        /// <summary>
        /// モデル情報ファイルのパスを取得 (driver information)
        /// </summary>
        public static string GetModelInfoFilePath(calneNixInformation.ADXPRTSCommInfo aDXPRTSCommInfo)
        {
            string modelExecutableFilePath = GetModelExecutableFilePath(aDXPRTSCommInfo);
            if (string.IsNullOrEmpty(modelExecutableFilePath))
            {
                return (string.Empty);
            }

            return (Path.ChangeExtension(modelExecutableFilePath, K_FILEEXTENSION_INFO));
        }

        /// <summary>
        /// StepStartEventTypeの取得
        /// </summary>
        /// <param name="stepStartEventType">StepStartEventType</param>
        /// <returns>数値に対応したStepStartEventType</returns>
        public static StepStartEventType GetStepStartEventType(double stepStartEventType)
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even (2.5 gives
            // 2, 3.5 gives 4). Enum.ToObject accepts numbers that name no member, so such a value
            // passes through unchecked.
            return ((StepStartEventType)Enum.ToObject(typeof(StepStartEventType), Convert.ToInt32(stepStartEventType)));
        }

        /// <summary>
        /// CommonDefinitionリストを取得
        /// </summary>
        /// <param name="context">ITypeDescriptorContext</param>
        /// <returns>CommonDefinitionリスト</returns>
        public static List<CommonDefinition> GetCommonDefinitions(ITypeDescriptorContext context)
        {
            List<CommonDefinition> commonDefinitions = new List<CommonDefinition>();

            // When several objects are selected, the instance is an array, and each element is
            // cast to CommonDefinition; an element of another type throws InvalidCastException. A
            // single instance gives a list of one.
            if (context.Instance.GetType().IsArray)
            {
                var collection = (Array)context.Instance;
                commonDefinitions.AddRange(collection.Cast<CommonDefinition>());
            }
            else
            {
                commonDefinitions.Add((CommonDefinition)context.Instance);
            }

            return (commonDefinitions);
        }
    }
}

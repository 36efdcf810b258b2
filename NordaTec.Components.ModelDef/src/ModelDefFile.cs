/*
 * Reads and writes a model definition file as a series of named sections (Systems,
 * SystemHierarchy, Blocks, Signals, Parameters, SFunctions, FixedPoints). Each section starts with
 * a "Begin,<name>" line and ends with the end tag. Loading runs a separate validation pass first.
 * That pass checks each section's block layout and minimum token counts and returns false instead
 * of throwing. The file is then reopened, and each section key is handed to the matching manager
 * on ModelDefinition, which reads through this same file object. Saving picks the file version
 * from the extension, opens the file, and wraps each manager's own Save in begin and end lines.
 * The Write and Validate helpers depend on the open stream held by the BEBFile base, so they only
 * work between an open call and its close call.
 */
using System;
using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// モデル定義ファイル管理クラス
    /// </summary>
    internal class ModelDefFile : BEBFile, IDisposable
    {
        /// <summary>
        /// ファイル識別子
        /// </summary>
        private const string K_FILETYPE = "ModelDefFile";

        /// <summary>
        /// 拡張フォーマットのファイルバージョン
        /// </summary>
        private const int K_FILEVERSION = 2;

        /// <summary>
        /// ファイルキー:パラメータ開始
        /// </summary>
        private const string K_FILEKEY_BEGINPARAMETERS = "Begin,Parameters";

        /// <summary>
        /// ファイルキー:信号開始
        /// </summary>
        private const string K_FILEKEY_BEGINSIGNALS = "Begin,Signals";

        /// <summary>
        /// ファイルキー:サブシステム開始
        /// </summary>
        private const string K_FILEKEY_BEGINSUBSYSTEMS = "Begin,SystemHierarchy";

        /// <summary>
        /// ファイルキー:S関数開始
        /// </summary>
        private const string K_FILEKEY_BEGINSFUNCTIONS = "Begin,SFunctions";

        /// <summary>
        /// ファイルキー:システム開始
        /// </summary>
        private const string K_FILEKEY_BEGINSYSTEMS = "Begin,Systems";

        /// <summary>
        /// ブロック開始
        /// </summary>
        private const string K_FILEKEY_BEGINBLOCKS = "Begin,Blocks";

        /// <summary>
        /// 固定小数開始
        /// </summary>
        private const string K_FILEKEY_BEGINFIXEDPOINTS = "Begin,FixedPoints";

        /// <summary>
        /// ファイルキー:パラメータ開始行
        /// </summary>
        private const string K_FILEKEY_BEGINPARAMETER = "Begin,Parameter";

        /// <summary>
        /// ファイルキー:信号開始行
        /// </summary>
        private const string K_FILEKEY_BEGINSIGNAL = "Begin,Signal";

        /// <summary>
        /// ファイルキー:サブシステム開始行
        /// </summary>
        private const string K_FILEKEY_BEGINSUBSYSTEM = "Begin,Subsystem";

        /// <summary>
        /// ファイルキー:S関数開始行
        /// </summary>
        private const string K_FILEKEY_BEGINSFUNCTION = "Begin,SFunction";

        /// <summary>
        /// ファイルキー:システム開始行
        /// </summary>
        private const string K_FILEKEY_BEGINSYSTEM = "Begin,System";

        /// <summary>
        /// ファイルキー:ブロック開始行
        /// </summary>
        private const string K_FILEKEY_BEGINBLOCK = "Begin,Block";

        /// <summary>
        /// 固定小数開始行
        /// </summary>
        private const string K_FILEKEY_BEGINFIXEDPOINT = "Begin,FixedPoint";

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelDefFile()
            : base(K_FILETYPE)
        {
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        /// <param name="disposing">破棄フラグ</param>
        protected override void Dispose(bool disposing)
        {
            // Only the disposed flag is tracked here, and a repeated call returns at once.
            if (disposedValue)
            {
                return;
            }
            disposedValue = true;
        }

        /// <summary>
        /// 読込み
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="modelDefinition">モデル定義情報</param>
        public void Load(string filePath, ModelDefinition modelDefinition)
        {
            // Passes onlySD as false, so every section in the file is loaded.
            this.Load(filePath, modelDefinition, false);
        }

        /// <summary>
        /// 読込み
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="modelDefinition">モデル定義情報</param>
        /// <param name="onlySD">システム定義情報のみ読込</param>
        public void Load(string filePath, ModelDefinition modelDefinition, bool onlySD)
        {
            // Validation opens, scans and closes the file in its own pass, so a badly structured
            // file is rejected before any manager is touched. The file is then read again from the
            // start below.
            if (!ValidateModelDefFile(filePath))
            {
                throw new InvalidFileException(string.Format(Resources.Exception_InvalidFile, filePath), filePath);
            }

            // Reopened for the loading pass, because the validation pass closed it.
            OpenLoadFile(filePath);
            try
            {

            // Partial load: sections before Systems are skipped, the Systems section is loaded,
            // and reading stops right after it, so later sections are never read. If the file has
            // no Systems section, the loop ends at end of file with nothing loaded and no error.
            if (onlySD)
            {
                while (true)
                {
                    string line = String.Empty;
                    if (!ReadLine(ref line))
                    {
                        break;
                    }
                    if (line == K_FILEKEY_BEGINSYSTEMS)
                    {
                        // The manager reads through this file object, and line keeps the Systems
                        // key for the stop check below.
                        modelDefinition.SysDM.Load(this);
                    }
                    else
                    {
                        // Skips a section other than Systems by reading forward to the next end
                        // tag line. Reaching end of file first is reported as an invalid file.
                        while (true)
                        {
                            if (!ReadLine(ref line))
                            {
                                throw new InvalidFileException(string.Format(Resources.Exception_InvalidFile, filePath), filePath);
                            }
                            if (line == K_FILETAG_END)
                            {
                                break;
                            }
                        }
                    }
                    // line still holds the Systems key only when the first branch ran, because the
                    // skip loop leaves it set to the end tag. This check is what ends the partial
                    // load.
                    if (line == K_FILEKEY_BEGINSYSTEMS)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Full load: each top-level section key sends the stream to its manager, and the
                // sections may come in any order.
                while (true)
                {
                    string line = String.Empty;
                    if (!ReadLine(ref line))
                    {
                        break;
                    }
                    switch (line)
                    {
                        case K_FILEKEY_BEGINPARAMETERS:
                            modelDefinition.PrmDM.Load(this);
                            // In the extended format, parameter array indexes are recomputed once
                            // the whole Parameters section has been read.
                            if (IsMdr)
                            {
                                modelDefinition.PrmDM.UpdateArrayIndex();
                            }
                            break;
                        case K_FILEKEY_BEGINSIGNALS:
                            modelDefinition.SigDM.Load(this);
                            break;
                        case K_FILEKEY_BEGINSYSTEMS:
                            modelDefinition.SysDM.Load(this);
                            break;
                        case K_FILEKEY_BEGINSUBSYSTEMS:
                            modelDefinition.SubDM.Load(this);
                            break;
                        case K_FILEKEY_BEGINBLOCKS:
                            modelDefinition.BlkDM.Load(this);
                            break;
                        case K_FILEKEY_BEGINSFUNCTIONS:
                            modelDefinition.SfDM.Load(this);
                            break;
                        case K_FILEKEY_BEGINFIXEDPOINTS:
                            modelDefinition.FpDM.Load(this);
                            break;
                        // Validation skips lines that are not section keys, but loading rejects
                        // them with Exception_UnknownIdentifier, naming the line.
                        default:
                            throw new InvalidFileException(string.Format(Resources.Exception_UnknownIdentifier, line), filePath);
                    }
                }
            }

            }
            finally
            {
                // The load file is closed even when an exception is thrown above.
                CloseLoadFile();
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="modelDefinition">モデル定義情報</param>
        public void Save(string filePath, ModelDefinition modelDefinition)
        {
            // The version is set from the target path before the file is opened, so it is already
            // in place when the managers write through this file.
            this.FileVersion = GetFileVersion(filePath);
            OpenSaveFile(filePath);
            // Sections are written in a fixed order: Systems, SystemHierarchy, Blocks, Signals,
            // Parameters, SFunctions, FixedPoints. Loading and validation accept the sections in
            // any order.
            WriteSystemDefinition(modelDefinition.SysDM);
            WriteSubsystemDefinition(modelDefinition.SubDM);
            // The Blocks section is written only when IsMdr is true. The other six sections always
            // get their begin and end lines.
            if (IsMdr)
            {
                WriteBlockDefinition(modelDefinition.BlkDM);
            }
            WriteSignalDefinition(modelDefinition.SigDM);
            WriteParameterDefinition(modelDefinition.PrmDM);
            WriteSFunctionDefinition(modelDefinition.SfDM);
            WriteFixedPointDefinition(modelDefinition.FpDM);
            CloseSaveFile();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="modelDefinition">モデル定義情報</param>
        /// <param name="modelIndex">モデルインデックス</param>
        public void Save(string filePath, ModelDefinition modelDefinition, int modelIndex)
        {
            // Per-model overload: Systems, Signals and Parameters pass modelIndex to their
            // managers. SystemHierarchy gets only its begin and end lines, no Blocks section is
            // written, and SFunctions and FixedPoints are written in full.
            this.FileVersion = GetFileVersion(filePath);
            OpenSaveFile(filePath);
            WriteSystemDefinition(modelDefinition.SysDM, modelIndex);
            WriteSubsystemDefinition(modelDefinition.SubDM, modelIndex);
            WriteSignalDefinition(modelDefinition.SigDM, modelIndex);
            WriteParameterDefinition(modelDefinition.PrmDM, modelIndex);
            WriteSFunctionDefinition(modelDefinition.SfDM);
            WriteFixedPointDefinition(modelDefinition.FpDM);
            CloseSaveFile();
        }

        /// <summary>
        /// The extension check ignores case: "Model.MDR" lowers to "model.mdr" and returns
        /// K_FILEVERSION (2). "model.mdl", an empty path and null all return 1.
        /// </summary>
        protected static int GetFileVersion(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath) && filePath.ToLower().EndsWith(".mdr"))
            {
                return K_FILEVERSION;
            }
            return 1; // 旧フォーマット
        }

        /// <summary>
        /// システム定義情報の保存
        /// </summary>
        /// <param name="systemDefManager">システム定義情報管理クラス</param>
        /// <param name="modelIndex">モデルインデックス</param>
        protected void WriteSystemDefinition(SystemDefManager systemDefManager, int modelIndex = -1)
        {
            WriteBeginLine("Systems");
            // -1 is the default and means no model index was given, so the manager's one-argument
            // Save is used.
            if (modelIndex == -1)
            {
                systemDefManager.Save(this);
            }
            else
            {
                // Any value other than -1 selects the manager's per-model Save, including values
                // the caller never meant as indexes.
                systemDefManager.Save(this, modelIndex);
            }
            WriteEndLine("Systems");
        }

        /// <summary>
        /// サブシステム定義情報の保存
        /// </summary>
        /// <param name="subsystemDefManager">サブシステム定義情報管理クラス</param>
        /// <param name="modelIndex">モデルインデックス</param>
        protected void WriteSubsystemDefinition(SubsystemDefManager subsystemDefManager, int modelIndex = -1)
        {
            WriteBeginLine("SystemHierarchy");
            // With any model index other than -1 nothing is saved, so the section holds just its
            // begin and end lines.
            if (modelIndex == -1)
            {
                subsystemDefManager.Save(this);
            }
            WriteEndLine("SystemHierarchy");
        }

        /// <summary>
        /// ブロック定義情報の保存
        /// </summary>
        /// <param name="blockDefManager">ブロック定義情報管理クラス</param>
        protected void WriteBlockDefinition(BlockDefManager blockDefManager)
        {
            // Called only from the first Save overload, and only when IsMdr is true.
            WriteBeginLine("Blocks");
            blockDefManager.Save(this);
            WriteEndLine("Blocks");
        }

        /// <summary>
        /// 信号定義情報の保存
        /// </summary>
        /// <param name="signalDefManager">信号定義情報管理クラス</param>
        /// <param name="modelIndex">モデルインデックス</param>
        protected void WriteSignalDefinition(SignalDefManager signalDefManager, int modelIndex = -1)
        {
            WriteBeginLine("Signals");
            if (modelIndex == -1)
            {
                signalDefManager.Save(this);
            }
            else
            {
                signalDefManager.Save(this, modelIndex);
            }
            WriteEndLine("Signals");
        }

        /// <summary>
        /// パラメータ定義情報の保存
        /// </summary>
        /// <param name="parameterDefManager">パラメータ定義情報管理クラス</param>
        /// <param name="modelIndex">モデルインデックス</param>
        protected void WriteParameterDefinition(ParameterDefManager parameterDefManager, int modelIndex = -1)
        {
            WriteBeginLine("Parameters");
            if (modelIndex == -1)
            {
                parameterDefManager.Save(this);
            }
            else
            {
                parameterDefManager.Save(this, modelIndex);
            }
            WriteEndLine("Parameters");
        }

        /// <summary>
        /// S関数定義情報の保存
        /// </summary>
        /// <param name="sFunctionDefManager">S関数定義情報管理クラス</param>
        protected void WriteSFunctionDefinition(SFunctionDefManager sFunctionDefManager)
        {
            WriteBeginLine("SFunctions");
            sFunctionDefManager.Save(this);
            WriteEndLine("SFunctions");
        }

        /// <summary>
        /// 固定小数定義情報の保存
        /// </summary>
        /// <param name="fixedPointDefManager">固定小数定義情報管理クラス</param>
        protected void WriteFixedPointDefinition(FixedPointDefManager fixedPointDefManager)
        {
            WriteBeginLine("FixedPoints");
            fixedPointDefManager.Save(this);
            WriteEndLine("FixedPoints");
        }

        /// <summary>
        /// ModelDefファイルを検証する
        /// </summary>
        /// <param name="filePath">Modelファイルパス</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateModelDefFile(string filePath)
        {
            // Opens the file for its own pass and closes it again, so the caller must reopen it
            // before loading.
            OpenLoadFile(filePath);
            bool result = ValidateModelDefinition(this);
            CloseLoadFile();
            return result;
        }

        /// <summary>
        /// Modelファイルを検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateModelDefinition(BEBFile file)
        {
            // Scans the whole file and skips any line that is not a known section key. The result
            // is false at the first section that fails, and true once end of file is reached.
            while (true)
            {
                string line = String.Empty;
                if (!file.ReadLine(ref line))
                {
                    break;
                }

                switch (line)
                {
                    // Each section validator starts right after the section key and consumes lines
                    // through that section's end tag, so this loop resumes at the next top-level
                    // line.
                    case K_FILEKEY_BEGINPARAMETERS:
                        if (!ValidateParameterDefinition(file))
                        {
                            return false;
                        }
                        break;
                    case K_FILEKEY_BEGINSIGNALS:
                        if (!ValidateSignalDefinition(file))
                        {
                            return false;
                        }
                        break;
                    case K_FILEKEY_BEGINSYSTEMS:
                        if (!ValidateSystemDefinition(file))
                        {
                            return false;
                        }
                        break;
                    case K_FILEKEY_BEGINSUBSYSTEMS:
                        if (!ValidateSubsystemDefinition(file))
                        {
                            return false;
                        }
                        break;
                    case K_FILEKEY_BEGINBLOCKS:
                        if (!ValidateBlockDefinition(file))
                        {
                            return false;
                        }
                        break;
                    case K_FILEKEY_BEGINSFUNCTIONS:
                        if (!ValidateSFunctionDefinition(file))
                        {
                            return false;
                        }
                        break;
                    case K_FILEKEY_BEGINFIXEDPOINTS:
                        if (!ValidateFixedPointDefinition(file))
                        {
                            return false;
                        }
                        break;
                    default:
                        continue;
                }
            }

            return true;
        }

        /// <summary>
        /// パラメータ情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateParameterDefinition(BEBFile file)
        {
            // Any exception raised inside the loop is caught below and turns into a false result.
            try
            {
                // Expected layout: zero or more blocks, each made of Begin,Parameter, a ParamInfo
                // line, optional SaveInMdlFile lines and an end tag, followed by the section's own
                // end tag. Reaching end of file anywhere inside the section returns false.
                while (true)
                {
                    string line = String.Empty;
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    // This is the section's end tag, because every block has already consumed its
                    // own end tag in the inner loop.
                    if (line == K_FILETAG_END)
                    {
                        break;
                    }
                    if (line != K_FILEKEY_BEGINPARAMETER)
                    {
                        return false;
                    }
                    // ParamInfo needs at least 23 plain comma-split tokens: the ID plus 22 values.
                    if (!ValidateLineText(file, "ParamInfo", 22))
                    {
                        return false;
                    }
                    while (true)
                    {
                        if (!file.ReadLine(ref line))
                        {
                            return false;
                        }
                        if (line == K_FILETAG_END)
                        {
                            break;
                        }
                        // Each line between ParamInfo and the block's end tag must be a
                        // SaveInMdlFile entry with at least one value, such as "SaveInMdlFile,1".
                        // Any other first token fails the check.
                        string[] tokens = CommonUtil.SplitCommaLine(line);
                        if (tokens[0] == "SaveInMdlFile")
                        {
                            if (tokens.Length < 2)
                            {
                                return false;
                            }
                            continue;
                        }
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
            }
            // Reached only after an exception was caught.
            return false;
        }

        /// <summary>
        /// テキスト行のIDを検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <param name="id">ID</param>
        /// <param name="count">要素数</param>
        /// <param name="doubleQuotationCare">二重引用符の扱い</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateLineText(BEBFile file, string id, int count, bool doubleQuotationCare = false)
        {
            // Reads exactly one line, so the file position moves on whether or not the check
            // passes.
            string line = String.Empty;
            if (!file.ReadLine(ref line))
            {
                return false;
            }

            // With doubleQuotationCare set, the line is split by CommonUtil.SplitCommaLine.
            // Otherwise a plain comma split is used.
            string[] tokens = doubleQuotationCare ? CommonUtil.SplitCommaLine(line) : line.Split(',');
            // count is the number of values after the ID, so count + 1 tokens are required and
            // extra tokens are accepted. For count 8, "FixedPointInfo,m0.1,1,16,0,1,0,0,255" has 9
            // tokens and passes, while a line with 8 tokens fails.
            if (tokens.Length < (count + 1))
            {
                return false;
            }

            if (tokens[0] != id)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 信号定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateSignalDefinition(BEBFile file)
        {
            try
            {
                while (true)
                {
                    string line = String.Empty;
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line == K_FILETAG_END)
                    {
                        break;
                    }
                    if (line != K_FILEKEY_BEGINSIGNAL)
                    {
                        return false;
                    }
                    // SignalInfo needs at least 19 tokens: the ID plus 18 values.
                    if (!ValidateLineText(file, "SignalInfo", 18))
                    {
                        return false;
                    }
                    while (true)
                    {
                        if (!file.ReadLine(ref line))
                        {
                            return false;
                        }
                        if (line == K_FILETAG_END)
                        {
                            break;
                        }
                        string[] tokens = CommonUtil.SplitCommaLine(line);

                        // After SignalInfo, the lines up to the block's end tag may be
                        // SaveInMdlFile or SigLabel entries, each with at least one value, in any
                        // order and number. The continue statements resume the inner while loop,
                        // not the switch.
                        switch (tokens[0])
                        {
                            case "SaveInMdlFile":
                                if (tokens.Length < 2)
                                {
                                    return false;
                                }
                                continue;
                            case "SigLabel":
                                if (tokens.Length < 2)
                                {
                                    return false;
                                }
                                continue;
                            default:
                                return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// システム定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateSystemDefinition(BEBFile file)
        {
            try
            {
                while (true)
                {
                    string line = String.Empty;
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line == K_FILETAG_END)
                    {
                        // Unlike the parameter and signal validators, this one returns true right
                        // at the section's end tag.
                        return true;
                    }
                    if (line != K_FILEKEY_BEGINSYSTEM)
                    {
                        return false;
                    }
                    // SystemInfo needs at least 8 tokens: the ID plus 7 values.
                    if (!ValidateLineText(file, "SystemInfo", 7))
                    {
                        return false;
                    }
                    // Files with a version above 1 add a required Source line of at least 3
                    // tokens. It is followed by an optional IsConvertedSourceID line and then,
                    // only after that line, an optional IOConfigInfo line. An end tag in place of
                    // either optional line closes the block early.
                    if (file.FileVersion > 1)
                    {
                        if (!ValidateLineText(file, "Source", 2))
                        {
                            return false;
                        }
                        if (!file.ReadLine(ref line))
                        {
                            return false;
                        }
                        if (line == K_FILETAG_END)
                        {
                            // The block closed after the Source line, so the outer loop looks for
                            // the next Begin,System or the section's end tag.
                            continue;
                        }
                        string[] tokens = line.Split(',');
                        if (tokens.Length < 2)
                        {
                            return false;
                        }

                        // If the line after Source is not the end tag, it must be
                        // IsConvertedSourceID with at least one value.
                        if (tokens[0] != "IsConvertedSourceID")
                        {
                            return false;
                        }

                        if (!file.ReadLine(ref line))
                        {
                            return false;
                        }
                        if (line == K_FILETAG_END)
                        {
                            continue;
                        }
                        tokens = line.Split(',');
                        if (tokens.Length < 2)
                        {
                            return false;
                        }
                        // IOConfigInfo is accepted only in this position, after
                        // IsConvertedSourceID.
                        if (tokens[0] != "IOConfigInfo")
                        {
                            return false;
                        }
                    }
                    // The next line must close the block. In a version 1 file this follows
                    // SystemInfo, and in an extended file it follows IOConfigInfo.
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line != K_FILETAG_END)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// サブシステム定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateSubsystemDefinition(BEBFile file)
        {
            try
            {
                while (true)
                {
                    string line = String.Empty;
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line == K_FILETAG_END)
                    {
                        return true;
                    }
                    if (line != K_FILEKEY_BEGINSUBSYSTEM)
                    {
                        return false;
                    }
                    // SubsystemInfo needs at least 7 plain comma-split tokens.
                    if (!ValidateLineText(file, "SubsystemInfo", 6))
                    {
                        return false;
                    }
                    // The && short-circuit means the extra line is read only when the version is
                    // above 1. It must start with SubsystemExtendedInfo, have at least 3 tokens,
                    // and is split with CommonUtil.SplitCommaLine.
                    if (file.FileVersion > 1 && !ValidateLineText(file, "SubsystemExtendedInfo", 2, true))
                    {
                        return false;
                    }
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line != K_FILETAG_END)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// モデルブロック定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateBlockDefinition(BEBFile file)
        {
            // Each block is Begin,Block, then a BlockInfo line of at least 4 tokens split by
            // CommonUtil.SplitCommaLine, then an end tag.
            return ValidateDefinition(file, K_FILEKEY_BEGINBLOCK, "BlockInfo", 3, true);
        }

        /// <summary>
        /// 定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <param name="beginID">開始ID</param>
        /// <param name="iD">ID</param>
        /// <param name="count">要素数</param>
        /// <param name="doubleQuotationCare">二重引用符の扱い</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateDefinition(BEBFile file, string beginID, string iD, int count, bool doubleQuotationCare = false)
        {
            try
            {
                // Shared check for sections whose blocks hold exactly one info line: the begin
                // line, the info line checked by ValidateLineText, and the block's end tag. This
                // repeats until the section's end tag returns true. Any other line, end of file or
                // exception gives false.
                while (true)
                {
                    string line = String.Empty;
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line == K_FILETAG_END)
                    {
                        return true;
                    }
                    if (line != beginID)
                    {
                        return false;
                    }
                    if (!ValidateLineText(file, iD, count, doubleQuotationCare))
                    {
                        return false;
                    }
                    if (!file.ReadLine(ref line))
                    {
                        return false;
                    }
                    if (line != K_FILETAG_END)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// S関数定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateSFunctionDefinition(BEBFile file)
        {
            // SFunctionInfo needs at least 5 plain comma-split tokens: the ID plus 4 values.
            return ValidateDefinition(file, K_FILEKEY_BEGINSFUNCTION, "SFunctionInfo", 4);
        }

        /// <summary>
        /// 固定小数定義情報を検証する
        /// </summary>
        /// <param name="file">BEBファイル</param>
        /// <returns>true:OK,false:NG</returns>
        protected bool ValidateFixedPointDefinition(BEBFile file)
        {
            // FixedPointInfo needs at least 9 tokens, the ID plus eight values. This matches
            // FixedPointDefinition.Load reading values[1] through values[8], and its Save writing
            // the ID followed by eight values.
            return ValidateDefinition(file, K_FILEKEY_BEGINFIXEDPOINT, "FixedPointInfo", 8);
        }
    }
}

/*
 * Abstract base for a file that belongs to one ModelDefinition: it keeps a directory and file
 * name, joins them into FilePath only when both are set, and gives subclasses helpers that point
 * the path at a system's model folder, overwrite step-size parameters in the definition and merge
 * checksum strings into a system definition. Subclasses supply FileExtension and the three Load
 * methods; HeaderFile, for one, returns ".h" and loads nothing.
 */
using System;
using System.Linq;
using System.IO;
using TorveVia.ADXProject;
using TorveVia.ADXProject.Properties;

namespace TorveVia.ADXProject.ProjXfer
{
    internal abstract class ModelSourceFile : IDisposable
    {
        private bool disposedValue;

        private bool _IgnoreStepSizeSetting;

        private ModelDefinition _ModelDefinition;

        /// <summary>
        /// Hidden so that every subclass goes through the public constructor with a
        /// ModelDefinition, though null is accepted there.
        /// </summary>
        private ModelSourceFile()
        {
        }

        public ModelSourceFile(ModelDefinition modelDefinition)
        {
            _ModelDefinition = modelDefinition;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the reference is dropped; the definition itself is not disposed, and MD
                    // returns null afterwards.
                    _ModelDefinition = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// 設定値（Model周期、時間倍率）を無視するかどうかを取得、設定
        /// </summary>
        public virtual bool IgnoreStepSizeSetting
        {
            get { return _IgnoreStepSizeSetting; }
            set { _IgnoreStepSizeSetting = value; }
        }

        private string _DirPath = String.Empty;

        public virtual string DirPath
        {
            get { return _DirPath; }
            set { _DirPath = value; }
        }

        private string _FileName = String.Empty;

        public virtual string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public virtual string FilePath
        {
            get
            {
                // Either part empty gives an empty path instead of a partial one; otherwise
                // Path.Combine joins them with the platform separator, and a rooted file name
                // replaces the directory.
                if (String.IsNullOrEmpty(_DirPath))
                {
                    return String.Empty;
                }
                if (String.IsNullOrEmpty(_FileName))
                {
                    return String.Empty;
                }
                return Path.Combine(_DirPath, _FileName);
            }
        }

        public ModelDefinition MD
        {
            get { return _ModelDefinition; }
        }

        protected abstract string FileExtension { get; }

        /// <summary>
        /// パスを設定する
        /// </summary>
        /// <param name="systemDefinition">システム定義情報クラス</param>
        protected virtual void PreparePath(SystemDefinition systemDefinition)
        {
            DirPath = CommonUtil.GetModelFolderPath(systemDefinition.ModuleID);
            // Path.ChangeExtension swaps the executable's extension for the subclass's own, so
            // "m.out" becomes "m.h" in HeaderFile.
            FileName = Path.ChangeExtension(systemDefinition.ModelExecutableFile, FileExtension);
        }

        /// <summary>
        /// パスをクリアする
        /// </summary>
        protected virtual void ClearPath()
        {
            DirPath = String.Empty;
            FileName = String.Empty;
        }

        /// <summary>
        /// サンプリングインターバルを更新
        /// </summary>
        /// <param name="modelIndex">モデルインデックス</param>
        /// <param name="samplingInterval">サンプリングインターバル</param>
        protected virtual void UpdateStepSize(int modelIndex, double samplingInterval)
        {
            // Any exception ends the update quietly, keeping whatever default values were already
            // assigned.
            try
            {
                int numberOfModels = _ModelDefinition.SysDM.Count;
                int modelIndexSampInt = 0;
                // With several models and a shared interval setting, the parameters of model 0
                // carry the shared value, so modelIndex is used only for a single model or for
                // per-model settings: for 3 models with a common interval, modelIndex 2 updates
                // model 0's step parameters.
                if (numberOfModels == 1 || !Configuration.IsCommonSamplingInterval)
                {
                    modelIndexSampInt = modelIndex;
                }
                int modelIndexSampDec = 0;
                // Decimation is resolved the same way but independently, through its own
                // common-count setting.
                if (numberOfModels == 1 || !Configuration.IsCommonSamplingDecimationCount)
                {
                    modelIndexSampDec = modelIndex;
                }

                ParameterDefinition prmStep = null;
                ParameterDefinition prmStep2 = null;
                ParameterDefinition prmDec = null;

                foreach (ParameterDefinition prmDef in _ModelDefinition.PrmDM.Values)
                {
                    switch (prmDef.Index)
                    {
                        case (int)PrmIndex.INDEX_MODELSTEP:
                            if (modelIndexSampInt == prmDef.ModelIndex)
                            {
                                prmStep = prmDef;
                            }
                            break;
                        case (int)PrmIndex.INDEX_MODELSTEP2:
                            if (modelIndexSampInt == prmDef.ModelIndex)
                            {
                                prmStep2 = prmDef;
                            }
                            break;
                        case (int)PrmIndex.INDEX_TIMEMAGNIFICATION:
                            if (modelIndexSampDec == prmDef.ModelIndex)
                            {
                                prmDec = prmDef;
                            }
                            break;
                    }
                    // Stops scanning once all three parameters are found; any that never appear
                    // are skipped below.
                    if (prmStep != null && prmStep2 != null && prmDec != null)
                    {
                        break;
                    }
                }

                if (prmStep != null)
                {
                    prmStep.DefaultValue = samplingInterval;
                }

                if (prmStep2 != null)
                {
                    prmStep2.DefaultValue = samplingInterval;
                }

                if (prmDec != null)
                {
                    // Both step parameters take the new interval, while the time magnification
                    // parameter is reset to 0.0.
                    prmDec.DefaultValue = 0.0;
                }
            }
            catch (Exception e)
            {
            }
        }

        protected virtual void UpdateChecksum(SystemDefinition systemDefinition, string[] checksum)
        {
            try
            {
                // An empty array leaves Checksum unchanged; a null one throws and is rethrown.
                if (checksum.Length != 0)
                {
                    // Works on a copy and assigns it only after the loop, so a throw part way
                    // leaves the stored array as it was; an input longer than the stored array
                    // throws at the first extra index.
                    double[] newChecksum = (double[])systemDefinition.Checksum.Clone();
                    for (int i = 0; i < checksum.Length; i += 1)
                    {
                        string chksum = checksum[i];
                        // Non-numeric entries keep the old value: stored {1, 2, 3} with input
                        // {"10", "x"} becomes {10, 2, 3}.
                        if (CommonUtil.IsNumeric(chksum))
                        {
                            newChecksum[i] = System.Convert.ToDouble(chksum);
                        }
                    }

                    systemDefinition.Checksum = newChecksum;
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows with the original stack trace.
                throw;
            }
        }

        public abstract void Load(SystemDefinition systemDefinition);

        public abstract void LoadInitValue(SystemDefinition systemDefinition);

        public abstract void LoadChecksum(SystemDefinition systemDefinition);
    }
}

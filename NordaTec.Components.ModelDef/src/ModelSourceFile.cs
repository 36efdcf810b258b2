/*
 * Abstract base for readers of a model source file. It holds the ModelDefinition being filled, a
 * directory and file name, and a flag for ignoring step size settings. Subclasses implement the
 * three Load methods and supply FileExtension, which PreparePath uses to derive the file name from
 * a SystemDefinition; ClearPath resets both parts. UpdateStepSize writes a sampling interval into
 * the held definition's step size parameters, and UpdateChecksum writes parsed checksum values
 * into a SystemDefinition.
 */
using System;
using System.IO;

namespace NordaTec.Components.ModelDef
{
    internal abstract class ModelSourceFile : global::System.IDisposable
    {
        #region protected field
        private string _DirPath = string.Empty;
        private string _FileName = string.Empty;
        private bool _IgnoreStepSizeSetting;
        private ModelDefinition _ModelDefinition = null;
        #endregion

        #region dispose pattern
        private bool disposedValue = false;

        /// <summary>
        /// Disposing only drops the reference to the ModelDefinition, so MD returns null
        /// afterwards. Any call after the first does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // managed object
                    _ModelDefinition = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region private constructor
        /// <summary>
        /// Being private, this constructor cannot be reached by subclasses, so every subclass must
        /// pass a ModelDefinition to the public constructor.
        /// </summary>
        private ModelSourceFile()
        {
        }
        #endregion

        #region public constructor
        public ModelSourceFile(ModelDefinition modelDefinition)
            : base()
        {
            _ModelDefinition = modelDefinition;
        }
        #endregion

        #region public properties
        public virtual bool IgnoreStepSizeSetting
        {
            get { return _IgnoreStepSizeSetting; }
            set { _IgnoreStepSizeSetting = value; }
        }

        public virtual string DirPath
        {
            get { return _DirPath; }
            set { _DirPath = value; }
        }

        public virtual string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public virtual string FilePath
        {
            get
            {
                // An empty string comes back if either part is missing, instead of a partial path
                // from Path.Combine; for example, a DirPath with an empty FileName yields "".
                if (string.IsNullOrEmpty(_DirPath))
                    return string.Empty;
                if (string.IsNullOrEmpty(_FileName))
                    return string.Empty;
                return global::System.IO.Path.Combine(_DirPath, _FileName);
            }
        }

        /// <summary>
        /// ModelDefinitionを取得する
        /// </summary>
        public ModelDefinition MD
        {
            get { return _ModelDefinition; }
        }

        /// <summary>
        /// ファイルパスを表す拡張子文字列
        /// </summary>
        protected abstract string FileExtension { get; }
        #endregion

        #region public method
        public abstract void Load(SystemDefinition systemDefinition);
        public abstract void LoadInitValue(SystemDefinition systemDefinition);
        public abstract void LoadChecksum(SystemDefinition systemDefinition);
        #endregion

        #region protected method
        protected virtual void PreparePath(SystemDefinition systemDefinition)
        {
            // The folder is derived from the system's ModuleID through CommonUtil.
            DirPath = CommonUtil.GetModelFolderPath(systemDefinition.ModuleID);
            // Only the extension is swapped. For example, "model.bin" with FileExtension "xyz"
            // becomes "model.xyz", because Path.ChangeExtension adds the dot.
            FileName = System.IO.Path.ChangeExtension(systemDefinition.ModelExecutableFile, FileExtension);
        }

        protected virtual void ClearPath()
        {
            DirPath = string.Empty;
            FileName = string.Empty;
        }

        /// <summary>
        /// When there is more than one system and the configuration shares a common value, the
        /// parameters of model index 0 are updated instead of modelIndex. For example, with 3
        /// systems and a common sampling interval, a call for index 2 updates model 0's step size
        /// and sample time. The decimation count follows its own configuration flag.
        /// </summary>
        protected virtual void UpdateStepSize(int modelIndex, double samplingInterval)
        {
            try
            {
                var sysCount = _ModelDefinition.SysDM.Count;
                var commonSampleTimeIndex = 0;
                if (sysCount == 1 || !(Configuration.IsCommonSamplingInterval))
                {
                    commonSampleTimeIndex = modelIndex;
                }
                var commonSamplingDecimationCountIndex = 0;
                if (sysCount == 1 || !(Configuration.IsCommonSamplingDecimationCount))
                {
                    commonSamplingDecimationCountIndex = modelIndex;
                }

                ParameterDefinition stepSize = null;
                ParameterDefinition sampleTime = null;
                ParameterDefinition samplingDecimationCount = null;

                foreach (ParameterDefinition prmD in _ModelDefinition.PrmDM.Values)
                {
                    switch (prmD.Index)
                    {
                        case ParameterIndex.StatusBlock_StepSize:
                            if (prmD.ModelIndex == commonSampleTimeIndex)
                            {
                                stepSize = prmD;
                            }
                            break;
                        case ParameterIndex.Sampling_SampleTime:
                            if (prmD.ModelIndex == commonSampleTimeIndex)
                            {
                                sampleTime = prmD;
                            }
                            break;
                        case ParameterIndex.StatusBlock_SamplingDecimationCount:
                            if (prmD.ModelIndex == commonSamplingDecimationCountIndex)
                            {
                                samplingDecimationCount = prmD;
                            }
                            break;
                    }
                    // The loop stops as soon as all three parameters are found, since no later
                    // match could replace them.
                    if (stepSize != null && sampleTime != null && samplingDecimationCount != null)
                    {
                        break;
                    }
                }

                if (stepSize != null)
                {
                    // Step size and sample time both take the sampling interval, while the
                    // decimation count is reset to 0. A parameter that was not found is simply
                    // left unchanged.
                    stepSize.DefaultValue = samplingInterval;
                }
                if (sampleTime != null)
                {
                    sampleTime.DefaultValue = samplingInterval;
                }
                if (samplingDecimationCount != null)
                {
                    samplingDecimationCount.DefaultValue = (double)0;
                }
            }
            catch
            {
            }
        }

        protected virtual void UpdateChecksum(SystemDefinition systemDefinition, string[] checksum)
        {
            try
            {
                // An empty input leaves Checksum untouched.
                if (checksum.Length > 0)
                {
                    // The current array is cloned and reassigned as a whole, so the
                    // SystemDefinition's setter receives a new array rather than an in-place edit.
                    double[] csum = (double[])systemDefinition.Checksum.Clone();
                    for (int i = 0; i < checksum.Length; i++)
                    {
                        string str = checksum[i];
                        // A non-numeric entry keeps the previous value at that position. For
                        // example, current {1,2,3} with input {"5","x"} becomes {5,2,3}.
                        if (CommonUtil.IsNumeric(str)) // 数値の場合だけ
                        {
                            csum[i] = Convert.ToDouble(str);
                        }
                    }
                    systemDefinition.Checksum = csum;
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
    
}

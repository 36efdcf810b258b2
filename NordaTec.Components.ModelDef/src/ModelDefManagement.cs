using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace NordaTec.Components.ModelDef
{
#if DEBUG
    using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
#endif
    using NordaTec.TcNgi.Components.InfoListAccessor;
    using ModelDef.calneNixInformation;

    public partial class ModelDefManagement
    {
        public const string EditMode_VSATesting = "VSATesting";

        private const string K_FILEEXTENSION_MDF = ".mdf";
        private const string K_FILEEXTENSION_IODEVICEINFO = ".iodevinfo";
        private const string K_IOBINARYFILE = "iocfg.tar.gz";
        private const string K_IOMD5FILE = K_IOBINARYFILE + ".md5";
        private const string K_CANDBCFGBINFILE = "candbcfg.bin";
        private const string K_FILEEXTENSION_LIO = ".lio";
        private const string K_FILEEXTENSION_LEVT = ".levt";
        private const string K_RELAYINFOFILE = "Relay.relayinfo";
        private const string K_FILEEXTENSION_RELAYCFG = ".relaycfg";

        private BrokenLinkRepairSetting _BrokenLinkRepairSetting = new BrokenLinkRepairSetting();
        private DefinitionEditingSetting _DefinitionEditingSetting = new DefinitionEditingSetting();

        private ModelDefinition _ModelDefinition = null;
        private ADXPRTSCommSolutionInfo _SolutionInformation = null;
        private bool _CancelledUpdating = false;

        public ModelDefManagement()
        {
        }

        public BrokenLinkRepairSetting BrokenLinkRepairSetting
        {
            get
            {
                return _BrokenLinkRepairSetting;
            }
        }

        public DefinitionEditingSetting DefinitionEditingSetting
        {
            get
            {
                return _DefinitionEditingSetting;
            }
        }

        internal ModelDefinition MD
        {
            get
            {
                return _ModelDefinition;
            }
        }

        internal ADXPRTSCommSolutionInfo SolutionInformation
        {
            get
            {
                return _SolutionInformation;
            }
        }

        private bool CancelledUpdating
        {
            get
            {
                return _CancelledUpdating;
            }
            set
            {
                _CancelledUpdating = value;
            }
        }

        public bool UpdateModelInfoFile(string solutionPath, ref string errStr)
        {
            ModelDefinition existingMD = null;
            try
            {
                EventLog.WriteBeginLog("UpdateModelInfoFile");
                EventLog.WriteLog(Properties.Resources.EventLog_StartUpdateModelDefFile, solutionPath);
                if (!PrepareSolutionInformation(solutionPath))
                {
                    return false;
                }
                var driverInformations = GetDriverInfo(_SolutionInformation);
                if (driverInformations == null)
                {
                    return false;
                }
                if (!PrepareModelDefinition(_SolutionInformation))
                {
                    return false;
                }
                var updateTarget = GetUpdateTarget(driverInformations);
                if (updateTarget == null)
                {
                    return false;
                }
                if (updateTarget.Count < 1)
                {
                    Error.Clear();
                    return true;
                }
                if (!RemoveModelDefinition(updateTarget))
                {
                    return false;
                }
                existingMD = new ModelDefinition(_ModelDefinition);
                foreach (var key in updateTarget.Keys)
                {
                    var driverInformation = key as ADXPRTSCommInfo;
                    var systemDefinition = updateTarget[key] as SystemDefinition;
                    if (!LoadInfoFile(driverInformation, systemDefinition))
                    {
                        return false;
                    }
                }
                List<SystemDefinition> exclusionTargets = new List<SystemDefinition>();
                foreach (var systemDefinition in updateTarget.Values)
                {
                    if (systemDefinition != null)
                    {
                        exclusionTargets.Add((SystemDefinition)systemDefinition);
                    }
                }
                if (0 < exclusionTargets.Count)
                {
                    _CancelledUpdating = false;
                    if (!XferModelDefinition(existingMD, _ModelDefinition, exclusionTargets))
                    {
                        return false;
                    }
                    if (_CancelledUpdating)
                    {
                        string s = string.Empty;
                        foreach (var systemDefinition in exclusionTargets)
                        {
                            if (string.IsNullOrEmpty(s))
                            {
                                s = systemDefinition.Label;
                            }
                            else
                            {
                                s += ", " + systemDefinition.Label;
                            }
                        }
                        EventLog.WriteLog(Properties.Resources.EventLog_AbortModelUpdate_UserCancel, s);
                        _ModelDefinition.CopyFrom(existingMD, DMs.All);
                        return false;
                    }
                }
                if (!AdjustSystemCodeParameter(_ModelDefinition, _SolutionInformation, existingMD))
                {
                    return false;
                }
                if (!SaveModelDefinition(_SolutionInformation))
                {
                    return false;
                }
                EventLog.WriteLog(Properties.Resources.EventLog_CompleteUpdateModelDefFile, solutionPath);
                Error.Clear();
            }
            finally
            {
                if (Error.Detected) { errStr = Error.LastErrorMessage; }
                Error.Clear();
                if (existingMD != null)
                {
                    existingMD.Dispose();
                    existingMD = null;
                }
                EventLog.WriteEndLog();
            }
            return true;
        }

        public bool ShowModelInfoEditor(string solutionPath, ref string errStr)
        {
            return ShowModelInfoEditor(solutionPath, ref errStr, string.Empty);
        }

        public bool ShowModelInfoEditor(string solutionPath, ref string errStr, string editMode)
        {
            try
            {
                EventLog.WriteBeginLog("ShowModelInfoEditor");
                Configuration.EditMode = editMode;
                ValidateEditMode(Configuration.EditMode);
                if (!PrepareSolutionInformation(solutionPath))
                {
                    return false;
                }
                if (!PrepareModelDefinition(_SolutionInformation))
                {
                    return false;
                }
                if (EditModelDefinition(_ModelDefinition) == DialogResult.OK)
                {
                    if (_ModelDefinition.IsDirty)
                    {
                        if (!SaveModelDefinition(_SolutionInformation))
                        {
                            return false;
                        }
                    }
                }
                Error.Clear();
            }
            finally
            {
                if (Error.Detected) { errStr = Error.LastErrorMessage; }
                Error.Clear();
                EventLog.WriteEndLog();
            }
            return true;
        }

        private bool PrepareSolutionInformation(string solutionPath)
        {
            if (!Directory.Exists(solutionPath))
            {
                Error.Detect(Properties.Resources.Error_NotFoundSolutionDirectory, solutionPath);
                return false;
            }
            var solutionInfo = new ADXPRTSCommSolutionInfo();
            if (solutionInfo.Initialize(solutionPath, Path.GetDirectoryName(solutionPath), "") == -1)
            {
                Error.Detect(Properties.Resources.Error_FailedToInitializeSolutionInformation);
                return false;
            }
            _SolutionInformation = solutionInfo;
            Configuration.SolutionPath = solutionPath;
            Configuration.ExecuteDir = solutionInfo.ExecuteDir;
            Configuration.LogsDir = solutionInfo.LogsDir;
            return true;
        }

        private Dictionary<string, ADXPRTSCommInfo> GetDriverInfo(ADXPRTSCommSolutionInfo solutionInfo)
        {
            Dictionary<string, ADXPRTSCommInfo> driverInformations = null;
            if (solutionInfo != null)
            {
                driverInformations = solutionInfo.GetDriverInfo(DriverInformation.EnabledType.AutoLaunch);
            }
            if (driverInformations == null)
            {
                Error.Detect(Properties.Resources.Error_FailedToGetDriverInformation);
                return null;
            }
            if (driverInformations.Count < 1)
            {
                Error.Detect(Properties.Resources.Error_NoDriversUpdateTarget);
            }
            return driverInformations;
        }

        private bool PrepareModelDefinition(ADXPRTSCommSolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                Error.Detect(Properties.Resources.Error_FailedToPrepareModelDefinition_SolutionInformationNull);
                return false;
            }
            if (_ModelDefinition != null)
            {
                TerminateModelDefinition();
            }
            _ModelDefinition = new ModelDefinition(DMs.All);
            var filePath = solutionInfo.ModelDefFile;
            if (File.Exists(filePath))
            {
                if (!LoadModelDefFile(filePath))
                {
                    Error.Detect(Properties.Resources.Error_FailedToLoadModelDefFile, filePath);
                    return false;
                }
            }
            else
            {
                if (!CreateModelDefFolder(solutionInfo.ModelDefDir))
                {
                    Error.Detect(Properties.Resources.Error_FailedToCreateModelDefFolder, solutionInfo.ModelDefDir);
                    return false;
                }
            }
            return true;
        }

        private void TerminateModelDefinition()
        {
            if (_ModelDefinition != null)
            {
                _ModelDefinition.Dispose();
                _ModelDefinition = null;
            }
        }

        private bool LoadModelDefFile(string filePath)
        {
            EventLog.WriteLog(Properties.Resources.EventLog_LoadModelDefFile, filePath);
            try
            {
                using (var reader = new ModelDefFile())
                {
                    reader.Load(filePath, _ModelDefinition);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private bool CreateModelDefFolder(string dirPath)
        {
            try
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private bool LoadInfoFile(ADXPRTSCommInfo aDXPRTSCommInfo, SystemDefinition systemDefinition)
        {
            if (systemDefinition == null)
            {
                systemDefinition = CreateSystemDefinition(aDXPRTSCommInfo);
                if (systemDefinition == null)
                {
                    Error.Detect(Properties.Resources.Error_FailedToCreateSystemDefinition);
                    return false;
                }
                _ModelDefinition.SysDM.Add(systemDefinition);
                _ModelDefinition.SysDM.Namer.Add(systemDefinition);
                _ModelDefinition.SubDM.AddEmptySubsystem(systemDefinition.ModelIndex);
                if (!_ModelDefinition.PrmDM.AddSystemCodeParameter(systemDefinition.ModelIndex))
                {
                    return false;
                }
            }
            else
            {
                systemDefinition.UpdateProperty(aDXPRTSCommInfo);
            }
            try
            {
                using (var reader = new InfoFile(_ModelDefinition))
                {
                    reader.Load(systemDefinition);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            Error.Detect(Properties.Resources.Error_FailedToLoadModelInfoFile, CommonUtil.GetModelInfoFilePath(systemDefinition));
            return false;
        }

        private SystemDefinition CreateSystemDefinition(ADXPRTSCommInfo aDXPRTSCommInfo)
        {
            try
            {
                var systemDefinition = new SystemDefinition(_ModelDefinition.SysDM);
                systemDefinition.InitProperty(aDXPRTSCommInfo);
                return systemDefinition;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return null;
        }

        private bool AdjustSystemCodeParameter(ModelDefinition modelDefinition, ADXPRTSCommSolutionInfo solutionInfo, ModelDefinition referenceMD)
        {
            try
            {
                foreach (SystemDefinition sysD in modelDefinition.SysDM.Values)
                {
                    string moduleID = sysD.ModuleID;
                    var driverInfo = solutionInfo.DriverInformations.Values.ToList().Find
                    (
                        item => item.ModuleID == moduleID
                    );
                    if (!modelDefinition.PrmDM.AdjustSystemCodeParameter(sysD.ModelIndex, driverInfo, referenceMD.PrmDM))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private bool SaveModelDefinition(ADXPRTSCommSolutionInfo solutionInfo)
        {
            if (solutionInfo == null)
            {
                Error.Detect(Properties.Resources.Error_FailedToSaveModelDefFile_SolutionInformationNull);
                return false;
            }
            var filePath = solutionInfo.ModelDefFile;
            if (!SaveModelDefFile(filePath))
            {
                Error.Detect(Properties.Resources.Error_FailedToSaveModelDefFile, filePath);
                return false;
            }
            return true;
        }

        private bool SaveModelDefFile(string filePath)
        {
            EventLog.WriteLog(Properties.Resources.EventLog_SaveModelDefFile, filePath);
            try
            {
                // Save Information
                using (var writer = new ModelDefFile())
                {
                    writer.Save(filePath, _ModelDefinition);
                    // Save Data
                    filePath = Path.ChangeExtension(filePath, K_FILEEXTENSION_MDF);
                    writer.Save(filePath, _ModelDefinition);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private bool SaveModelDefFile(string filePath, int modelIndex)
        {
            EventLog.WriteLog(Properties.Resources.EventLog_SaveModelDefFile, filePath);
            try
            {
                using (var writer = new ModelDefFile())
                {
                    writer.Save(filePath, _ModelDefinition, modelIndex);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private OrderedDictionary GetUpdateTarget(Dictionary<string, ADXPRTSCommInfo> driverList)
        {
            if (driverList == null)
            {
                Error.Detect(Properties.Resources.Error_FailedToGetUpdateTarget);
                return null;
            }
            var updateTarget = new OrderedDictionary();

            List<SystemDefinition> analyzedSystemDefinitions = new List<SystemDefinition>();
            ModelDefinition existingMD = new ModelDefinition(DMs.All);
            existingMD.CopyFrom(_ModelDefinition, DMs.SysDM);
            int numberOfExcluded = 0;
            foreach (var item in driverList.Values)
            {
                int driverIndex = item.DriverIndex;
                SystemDefinition systemDefinition = _ModelDefinition.SysDM.GetSystemDefinition(driverIndex);
                if (systemDefinition == null)
                {
                    updateTarget.Add(item, null);
                    continue;
                }
                if (CanUpdateModelDefinition(item))
                {
                    if (IsNeededUpdateModelDefinition(item, systemDefinition, existingMD))
                    {
                        updateTarget.Add(item, systemDefinition);
                    }
                    else
                    {
                        EventLog.WriteLog(Properties.Resources.EventLog_NoNeedToUpdateModelDefinition, item.ModuleID);
                        ++numberOfExcluded;
                    }
                }
                analyzedSystemDefinitions.Add(systemDefinition);
            }
            foreach (var item in _ModelDefinition.SysDM.Values)
            {
                if (!analyzedSystemDefinitions.Contains(item))
                {
                    updateTarget.Add(item.ModuleID, item);
                }
            }
            existingMD.Dispose();
            existingMD = null;
            analyzedSystemDefinitions.Clear();
            if (0 == updateTarget.Count)
            {
                if (driverList.Count != numberOfExcluded)
                {
                    Error.Detect(Properties.Resources.Error_NoDriversUpdateTarget);
                    return null;
                }
            }
            return updateTarget;
        }

        private bool CanUpdateModelDefinition(ADXPRTSCommInfo aDXPRTSCommInfo)
        {
            try
            {
                string moduleID = aDXPRTSCommInfo.ModuleID;
                EventLog.WriteLog(Properties.Resources.EventLog_CheckTargetSetting, moduleID);
                string modelExecFilePath = CommonUtil.GetModelExecutableFilePath(aDXPRTSCommInfo);
                if (string.IsNullOrEmpty(modelExecFilePath))
                {
                    EventLog.WriteLog(Properties.Resources.EventLog_AbortModelUpdate_NotSetModelExecFile, moduleID);
                    return false;
                }
                if (!File.Exists(modelExecFilePath))
                {
                    EventLog.WriteLog(Properties.Resources.EventLog_AbortModelUpdate_NotFoundModelExecFile, modelExecFilePath, moduleID);
                    return false;
                }
                string moduleInfoFilePath = CommonUtil.GetModelInfoFilePath(aDXPRTSCommInfo);
                if (!File.Exists(moduleInfoFilePath))
                {
                    EventLog.WriteLog(Properties.Resources.EventLog_AbortModelUpdate_NotFoundModelInfoFile, moduleInfoFilePath, moduleID);
                    return false;
                }
                if (aDXPRTSCommInfo.IOConfigEnable)
                {
                    string ioFolderPath = CommonUtil.GetIOFolderPath(moduleID);
                    string modelName = Path.GetFileNameWithoutExtension(aDXPRTSCommInfo.RealTimeModulePath);
                    // Interface Config.
                    string ioDeviceInfoFile = Path.GetFileNameWithoutExtension(aDXPRTSCommInfo.IOConfigPath) + K_FILEEXTENSION_IODEVICEINFO;
                    if (!ValidateIOConfigFile(ioFolderPath, ioDeviceInfoFile, moduleID)) { return false; }
                    if (!ValidateIOConfigFile(ioFolderPath, K_IOBINARYFILE, moduleID)) { return false; }
                    if (!ValidateIOConfigFile(ioFolderPath, K_IOMD5FILE, moduleID)) { return false; }
                    // CAN Config. (Using InfoFile)
                    string liostatusFile = modelName + K_FILEEXTENSION_LIO;
                    string levtsetFile = modelName + K_FILEEXTENSION_LEVT;
                    string modelFolderPath = CommonUtil.GetModelFolderPath(moduleID);
                    if (!ValidateIOConfigFile(modelFolderPath, liostatusFile, moduleID)) { return false; }
                    if (!ValidateIOConfigFile(modelFolderPath, levtsetFile, moduleID)) { return false; }
                    // Relay Config.
                    string relayinfoFilePath = Path.Combine(ioFolderPath, K_RELAYINFOFILE);
                    if (File.Exists(relayinfoFilePath))
                    {
                        string relaycfgFile = Path.GetFileNameWithoutExtension(aDXPRTSCommInfo.IOConfigPath) + K_FILEEXTENSION_RELAYCFG;
                        string relayconfigFilePath = Path.Combine(ioFolderPath, relaycfgFile);
                        if (!ValidateIOConfigFile(relayconfigFilePath, moduleID)) { return false; }
                        if (File.GetLastWriteTime(relayinfoFilePath) < File.GetLastWriteTime(relayconfigFilePath))
                        {
                            EventLog.WriteLog(Properties.Resources.EventLog_AbortModelUpdate_InconsistencyRelayInfoFileAndRelayConfigFile, moduleID);
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private bool ValidateIOConfigFile(string filePath, string moduleID)
        {
            if (File.Exists(filePath)) { return true; }
            EventLog.WriteLog(Properties.Resources.EventLog_AbortModelUpdate_NotFoundIOConfigFile, filePath, moduleID);
            return false;
        }

        private bool ValidateIOConfigFile(string dirPath, string fileName, string moduleID)
        {
            string filePath = Path.Combine(dirPath, fileName);
            return ValidateIOConfigFile(filePath, moduleID);
        }

        private bool IsNeededUpdateModelDefinition(ADXPRTSCommInfo aDXPRTSCommInfo, SystemDefinition systemDefinition, ModelDefinition modelDefinition)
        {
            try
            {
                string executableFilePath1 = CommonUtil.GetModelExecutableFilePath(aDXPRTSCommInfo);
                string executableFilePath2 = CommonUtil.GetModelExecutableFilePath(systemDefinition);
                if (executableFilePath1 != executableFilePath2) 
                {
                    return true;
                }
                var creationDate = File.GetLastWriteTime(executableFilePath1);
                if (systemDefinition.CreationDate != creationDate)
                {
                    return true;
                }
                var existingSysD = modelDefinition.SysDM.GetSystemDefinition(systemDefinition.ModelIndex);
                existingSysD.InitProperty(aDXPRTSCommInfo);
                using (var reader = new InfoFile(modelDefinition))
                {
                    reader.LoadChecksum(existingSysD);
                }
                for (int i = 0; i < 4; ++i)
                {
                    if (systemDefinition.Checksum[i] != existingSysD.Checksum[i])
                    {
                        return true;
                    }
                }
                if (existingSysD.UseIOConfig) { return true; }
                if (systemDefinition.UseIOConfig) { return true; }
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            return false;
        }

        private bool RemoveModelDefinition(OrderedDictionary updateTarget)
        {
            if (updateTarget == null)
            {
                Error.Detect(Properties.Resources.Error_FailedToRemoveModelDefinition_UpdateTargetNull);
                return false;
            }
            string moduleID = string.Empty;
            try
            {
                List<object> removedKeys = new List<object>();
                foreach (object key in updateTarget.Keys)
                {
                    if (key is ADXPRTSCommInfo) { continue; }
                    moduleID = Convert.ToString(key);
                    SystemDefinition systemDefinition = updateTarget[key] as SystemDefinition;
                    if (!_ModelDefinition.Remove(systemDefinition.ModelIndex)) { return false; }
                    removedKeys.Add(key);
                }
                foreach (object key in removedKeys)
                {
                    updateTarget.Remove(key);
                }
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            Error.Detect(Properties.Resources.Error_FailedToRemoveModelDefinition, moduleID);
            return false;
        }

        private bool XferModelDefinition(ModelDefinition sourceMD, ModelDefinition destinationMD, List<SystemDefinition> targetSysDs)
        {
            EventLog.WriteLog(Properties.Resources.EventLog_ReflectedFromOther);
            try
            {
                var xfer = new ModelDefXfer();
                xfer.DetectedBrokenLink += new EventHandler<ModelDefXfer.DetectedBrokenLinkArgs>(ModelDefXfer_DetectedBrokenLink);
                bool detectBrokenLink = Configuration.DetectBrokenLink;
                bool ignoreDefaultValue = Configuration.IgnoreDefaultValue;
                bool adoptSpecifiedValue = Configuration.AdoptSpecifiedValue;
                xfer.XferSigPrmDefinition(sourceMD, destinationMD, targetSysDs, detectBrokenLink, ignoreDefaultValue, adoptSpecifiedValue);
                xfer.DetectedBrokenLink -= new EventHandler<ModelDefXfer.DetectedBrokenLinkArgs>(ModelDefXfer_DetectedBrokenLink);
                return true;
            }
            catch (Exception ex)
            {
                Error.Detect(ex);
            }
            Error.Detect(Properties.Resources.Error_FailedToReflectFromOther);
            return false;
        }

        private DialogResult EditModelDefinition(ModelDefinition modelDefinition)
        {
            DialogResult dialogResult = DialogResult.None;
            using (var definitionEditing = new DefinitionEditing())
            {
                dialogResult = definitionEditing.ShowDialog(modelDefinition, _DefinitionEditingSetting);
            }
            return dialogResult;
        }

        private bool ValidateEditMode(string editMode)
        {
            if (string.IsNullOrEmpty(editMode)) { return true; }
            bool isValid = Configuration.ValidateEditMode(editMode);
            if (isValid)
            {
                EventLog.WriteLog(Properties.Resources.EventLog_SpecifyEditMode, editMode);
            }
            else
            {
                EventLog.WriteLog(Properties.Resources.EventLog_IgnoreBadEditMode, editMode);
            }
            return isValid;
        }

        private void ModelDefXfer_DetectedBrokenLink(object sender, ModelDefXfer.DetectedBrokenLinkArgs e)
        {
            ModelDefinition destinationMD = e.DstMD;
            ModelDefinition sourceMD = e.SrcMD;
            bool ignoreDefaultValue = e.IgnoreDefaultValue;
            bool adoptSpecifiedValue = e.AdoptSpecifiedValue;
            List<SignalDefinition> notOverwrittenDestSigDs = e.NotCopiedDstSigDs;
            List<SignalDefinition> notUsedSourceSigDs = e.NotUsedSrcSigDs;
            List<ParameterDefinition> notOverwrittenDestPrmDs = e.NotCopiedDstPrmDs;
            List<ParameterDefinition> notUsedSourcePrmDs = e.NotUsedSrcPrmDs;
            using (var brokenLinkRepair = new BrokenLinkRepair())
            {
                DialogResult dialogResult = brokenLinkRepair.ShowDialog(notOverwrittenDestPrmDs, notUsedSourcePrmDs, notOverwrittenDestSigDs, notUsedSourceSigDs, destinationMD, sourceMD, _BrokenLinkRepairSetting);
                switch (dialogResult)
                {
                    case DialogResult.OK:
                        EventLog.WriteLog(Properties.Resources.EventLog_FixBrokenLink);
                        if (brokenLinkRepair.LinkedPrmDs != null)
                        {
                            UniqueNamer namer = destinationMD.PrmDM.Namer;
                            foreach (var pair in brokenLinkRepair.LinkedPrmDs)
                            {
                                if (pair.Value != null && pair.Key != null)
                                {
                                    namer.Remove(pair.Value);
                                    pair.Value.Apply(pair.Key, ignoreDefaultValue, adoptSpecifiedValue);
                                    pair.Value.InitName(true);
                                    pair.Value.InitName(false);
                                }
                            }
                        }
                        if (brokenLinkRepair.LinkedSigDs != null)
                        {
                            UniqueNamer namer = destinationMD.SigDM.Namer;
                            foreach (var pair in brokenLinkRepair.LinkedSigDs)
                            {
                                if (pair.Value != null && pair.Key != null)
                                {
                                    namer.Remove(pair.Value);
                                    pair.Value.Apply(pair.Key, adoptSpecifiedValue);
                                    pair.Value.InitName(true);
                                    pair.Value.InitName(false);
                                }
                            }
                        }
                        break;
                    case DialogResult.Ignore:
                        EventLog.WriteLog(Properties.Resources.EventLog_SkipBrokenLink);
                        break;
                    case DialogResult.Cancel:
                        CancelledUpdating = true;
                        break;
                }
            }
        }
    }
}

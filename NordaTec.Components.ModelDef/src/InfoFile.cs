using NordaTec.TcNgi.Components.InfoListAccessor;
using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NordaTec.Components.ModelDef
{
  /// <summary>
  /// Represent c-source info file
  /// </summary>
  internal class InfoFile : ModelSourceFile, IDisposable
  {
    private bool disposedValue = false; // To detect redundant calls

    #region - Private Fields -

    private bool _UseIOConfig;
    private String _IOProjectPath = String.Empty;
    private String _IODeviceInfoFileName = String.Empty;
    private List<InfoDef> _StandardInfoDefs = new List<InfoDef>();
    private List<InfoDef> _SignalInfoDefs = new List<InfoDef>();

    #endregion
    #region Property Accessor
    public String IOProjectPath
    {
      get { return _IOProjectPath; }
      set { _IOProjectPath = value; }
    }

    public String IODeviceInfoFileName
    {
      get { return _IODeviceInfoFileName; }
      set { _IODeviceInfoFileName = value; }
    }

    public Boolean UseIOConfig
    {
      get { return _UseIOConfig; }
      set { _UseIOConfig = value; }
    }

    #endregion

    #region - Constructor, Destructor -

    /// <summary>
    /// Default Constructor
    /// Do not allow without parameter
    /// </summary>
    private InfoFile() 
      : base(null)
    {
    }

    #endregion
    #region - Constructors -

    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="modelDefinition"> ModelDefinition instance </param>
    public InfoFile(ModelDefinition modelDefinition)
      : base(modelDefinition)
    {
    }
    #endregion

    protected override void Dispose(Boolean disposing)
    {
      if (!disposedValue)
      {
        disposedValue = true;
      }
    }
    #region - Properties -

    /// <summary> Get the file extension of the info file </summary>
    protected override String FileExtension { get { return (".info"); } }

    /// <summary> Get whether to support all model data type or not </summary>
    /// <returns> true, if it can support all model data type; Otherwise, false. </returns>
    protected Boolean SupportAllModelDataType
    { 
      // Full data type support is assumed only when the model has a matching "_sig_prm_access.c"
      // file. For example, "model.info" requires "model_sig_prm_access.c" in the same directory.
      get { return (File.Exists(SigPrmAccessFilePath)); } 
    }

    /// <summary> Get Sig/Prm Access file path </summary>
    protected String SigPrmAccessFilePath
    { 
      get 
      { 
        String filename = Path.GetFileNameWithoutExtension(FileName) + "_sig_prm_access.c";

        String retVal = Path.Combine(DirPath, filename);
        return (retVal);
      } 
    }

    protected List<InfoDef> StandardInfoDefs
    {
      get { return (_StandardInfoDefs); }
    }

    protected List<InfoDef> SignalInfoDefs
    {
      get { return (_SignalInfoDefs); }
    }
    #endregion
    #region - Methods -

    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Load and Update SystemDefinition using the argument
    /// </summary>
    /// <param name="systemDefinition">SystemDefinition instance</param>
    public override void Load(SystemDefinition systemDefinition)
    {
      if (systemDefinition == null) throw new ArgumentNullException("systemDefinition");
      try
      {
        this.PreparePath(systemDefinition);
        string filePath = this.FilePath;
        string modelObjectFilePath = Path.Combine(this.DirPath, systemDefinition.ModelExecutableFile);

        // A model info file written later than the executable is reported to Error.Detect. Loading
        // then continues unless Error.Detect throws.
        DateTime fileWriteTime = File.GetLastWriteTime(filePath);
        DateTime modelWriteTime = File.GetLastWriteTime(modelObjectFilePath);
        if (fileWriteTime > modelWriteTime)
          Error.Detect(Properties.Resources.Error_ModelExecFileOlderThanModelInfoFile);

        EventLog.WriteLog(Properties.Resources.EventLog_ReadModelInfoFile, filePath);

        InfoFileParser parser = new InfoFileParser();
        using (ModelDataSet modelDataSet = parser.Read(filePath))
        {
          // Assumes the Model table has at least one row. The null check below does not cover an
          // empty table.
          ModelDataSet.ModelRow modelRow = modelDataSet.Model[0];

          if (modelRow == null) throw new InvalidModelInfoException(systemDefinition.ModelIndex);

          Boolean supportAllModelDataType = this.SupportAllModelDataType;

          // Must come before the definition updates. It merges references and IO data and assigns
          // MDIndex, which they all depend on.
          this.AdjustModelDataSet(modelDataSet, supportAllModelDataType);

          // system
          MD.SysDM.Update(systemDefinition, modelDataSet, supportAllModelDataType);
          // checksum
          string[] checksum = ModelDataSetUtil.GetChecksum(modelRow);
          this.UpdateChecksum(systemDefinition, checksum);

          // subsystem
          MD.SubDM.Update(systemDefinition, modelDataSet);

          // block
          MD.BlkDM.Update(systemDefinition, modelDataSet);

          // fixed point
          MD.FpDM.Update(systemDefinition, modelDataSet);

          // signal
          MD.SigDM.Update(systemDefinition, modelDataSet);

          // parameter
          MD.PrmDM.Update(systemDefinition, modelDataSet);

          // init value table
          this.UpdateInitValueTable(systemDefinition, modelDataSet);

          // Runs after UpdateInitValueTable has stored this model's values.
          MD.PrmDM.UpdateDefaultValue(systemDefinition.ModelIndex);

          if (!this.IgnoreStepSizeSetting)
          {
            // step size
            double sampleTime = modelRow.SampleTime * 10000;
            if (sampleTime > 0)
            {
              this.UpdateStepSize(systemDefinition.ModelIndex, sampleTime / 10000);
            }
            else
            {
              this.UpdateStepSize(systemDefinition.ModelIndex, 1); // Fastest Task
            }
          }
        }

        // The creation date is taken from the executable's write time, not from the info file.
        systemDefinition.CreationDate = modelWriteTime;
        if (this.UseIOConfig)
        {
          this.LoadIOSignal(systemDefinition);
          this.LoadSignalInfo(systemDefinition);
        }
      }
      catch (TargetException)
      {
        throw;
      }
      catch (ModelDefException ex)
      {
        throw new TargetException(ex.Message, ex, systemDefinition.ModelIndex);
      }
      catch (Exception ex)
      {
        throw new TargetException(Properties.Resources.Exception_DetectUnexpectedError + "\r\n" + ex.Message, ex, systemDefinition.ModelIndex);
      }
      finally
      {
        this.ClearPath();
      }
    }

    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Load and Update InitValue using the argument
    /// </summary>
    /// <param name="systemDefinition">SystemDefinition instance</param>
    public override void LoadInitValue(SystemDefinition systemDefinition)
    {
      try
      {
        this.PreparePath(systemDefinition);
        string filePath = this.FilePath;
        EventLog.WriteLog(Properties.Resources.EventLog_ReadModelInfoFile, filePath);

        // A missing info file leaves the init values untouched and is not an error.
        if (String.IsNullOrEmpty(filePath) || !File.Exists(filePath))
        {
          return;
        }

        InfoFileParser parser = new InfoFileParser();
        using (ModelDataSet modelDataSet = parser.Read(filePath))
        {
          // The data type support is read from systemDefinition, not from the sig/prm access file.
          this.AdjustModelDataSet(modelDataSet, systemDefinition.SupportAllModelDataType);

          // init value table
          this.UpdateInitValueTable(systemDefinition, modelDataSet);
        }
      }
      catch (TargetException)
      {
        throw;
      }
      catch (ModelDefException ex)
      {
        throw new TargetException(ex.Message, ex, systemDefinition.ModelIndex);
      }
      catch (Exception ex)
      {
        throw new TargetException(Properties.Resources.Exception_DetectUnexpectedError + "\r\n" + ex.Message, ex, systemDefinition.ModelIndex);
      }
      finally
      {
        this.ClearPath();
      }
    }

    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// Load and Update Checksum using the argument
    /// </summary>
    /// <param name="systemDefinition">SystemDefinition instance</param>
    public override void LoadChecksum(SystemDefinition systemDefinition)
    {
      try
      {
        this.PreparePath(systemDefinition);
        string filePath = this.FilePath;

        InfoFileParser parser = new InfoFileParser();
        using (ModelDataSet modelDataSet = parser.Read(filePath))
        {
          ModelDataSet.ModelRow modelRow = modelDataSet.Model[0];

          if (modelRow == null) throw new InvalidModelInfoException(systemDefinition.ModelIndex);

          // system
          MD.SysDM.Update(systemDefinition, modelDataSet, this.SupportAllModelDataType);

          // checksum
          string[] checksum = ModelDataSetUtil.GetChecksum(modelRow);
          this.UpdateChecksum(systemDefinition, checksum);
        }
      }
      catch (TargetException)
      {
        throw;
      }
      catch (ModelDefException ex)
      {
        throw new TargetException(ex.Message, ex, systemDefinition.ModelIndex);
      }
      catch (Exception ex)
      {
        throw new TargetException(Properties.Resources.Exception_DetectUnexpectedError + "\r\n" + ex.Message, ex, systemDefinition.ModelIndex);
      }
      finally
      {
        this.ClearPath();
      }
    }

    /// <summary>
    /// Prepares the given <see cref="SystemDefinition"/> to be processed.
    /// </summary>
    /// <param name="systemDefinition"></param>
    protected override void PreparePath(SystemDefinition systemDefinition)
    {
      base.PreparePath(systemDefinition);
      // IO configuration applies only to the RTLinux frontend, even when the system definition
      // asks for it.
      if (systemDefinition.UseIOConfig && (systemDefinition.FrontendType == FrontendType.RTLinux))
      {
        this.UseIOConfig = true;
      }
      else
      {
        this.UseIOConfig = false;
      }

      if (this.UseIOConfig)
      {
        this.IOProjectPath = CommonUtil.GetIOFolderPath(systemDefinition.ModuleID);
        this.IODeviceInfoFileName = (Path.ChangeExtension(systemDefinition.IOProjectFile, ".iodevinfo"));
        string infoListPath = Path.Combine(this.IOProjectPath, "infolist.def");
        // The lists are filled only when infolist.def exists. ClearPath empties them after each
        // load so entries do not pile up.
        if (File.Exists(infoListPath))
        {
          foreach (InfoDef info in InfoListFile.Read(infoListPath))
          {
            switch (info.InfoType)
            {
              case INFO_TYPE.STANDARD_INFO:
                this.StandardInfoDefs.Add(info);
                break;
              case INFO_TYPE.SIGNAL_INFO:
                this.SignalInfoDefs.Add(info);
                break;
            }
          }
        }
      }
      else
      {
        this.IOProjectPath = String.Empty;
        this.IODeviceInfoFileName = String.Empty;
        this.StandardInfoDefs.Clear();
        this.SignalInfoDefs.Clear();
      }
    }

    /// <summary>
    /// Clears the paths that is retained when <see cref="PreparePath"/> is called.
    /// </summary>
    protected override void ClearPath()
    {
      this.UseIOConfig = false;
      this.IOProjectPath = String.Empty;
      this.IODeviceInfoFileName = String.Empty;
      this.StandardInfoDefs.Clear();
      this.SignalInfoDefs.Clear();
      base.ClearPath();
    }
    #region - Load Related Methods -

    /// <summary>
    /// Adjust the <see cref="ModelDataSet"/>.
    /// </summary>
    /// <param name="modelDataSet">The <see cref="ModelDataSet"/> to be adjusted.</param>
    /// <param name="supportAllModelDataType"><see langword="true"/> if the given model supports all data types, otherwise <see langword="false"/>.</param>
    protected void AdjustModelDataSet(ModelDataSet modelDataSet, Boolean supportAllModelDataType)
    {
      foreach (ModelDataSet.SubSystemRow ssr in modelDataSet.SubSystem.Rows)
      {
        // Index 0 is the top-level subsystem. All other native subsystems get "s" plus their
        // index, while merged ones get "mr" plus a running number.
        if (ssr.Index == 0)
        {
          ssr.ID = "root";
        }
        else
        {
          ssr.ID = "s" + ssr.Index;
        }
      }

      ModelDataSet.ModelRow modelRow = modelDataSet.Model[0];
      // Models of version 7.0 or newer get two extra top-level subsystems for global data. Since
      // they are appended after the native rows, their index equals the row count at that point.
      if ((modelRow != null) && (ModelDataSetUtil.GetRTWFileVersion(modelRow) >= CommonUtil.GetRTWFileVersion("7.0")))
      {
        AddExtraSubSystemRow(modelDataSet, "ExportedGlobal");
        AddExtraSubSystemRow(modelDataSet, "SimulinkGlobal");
      }

      Dictionary<string, ModelDataSet> dictionary = new Dictionary<string, ModelDataSet>();
      // Running number for "mr" subsystem IDs. It is shared by reference blocks and the IO extra
      // files so the IDs stay unique across both.
      int subsysIndex = 1;
      try
      {
        int blockCount = modelDataSet.Block.Rows.Count;
        // The count is taken once. Block rows appended by expanding references are not visited
        // here; LoadMdlRefBlock recurses into them itself.
        for (int i = 0; i < blockCount; i++)
        {
          ModelDataSet.BlockRow blockRow = modelDataSet.Block[i];
          if (blockRow.Type == "ModelReference")
          {
            this.LoadMdlRefBlock(modelDataSet, blockRow, ref subsysIndex, dictionary);
          }
        }

        foreach (ModelDataSet.MdlRefSignalRow mdlRefSignalRow in modelDataSet.MdlRefSignal.Rows)
        {
          this.LoadMdlRefSignal(modelDataSet, mdlRefSignalRow, dictionary);
        }

        foreach (ModelDataSet.MdlRefParameterRow mdlRefParameterRow in modelDataSet.MdlRefParameter.Rows)
        {
          this.LoadMdlRefParameter(modelDataSet, mdlRefParameterRow, dictionary);
        }
      }
      catch (Exception ex)
      { 
        // Any failure while merging references goes to Error.Detect. The finally below still
        // disposes every referenced data set, and the method carries on with IO and naming.
        Error.Detect(ex);
      }
      finally
      {
        // The dictionary owns every data set read by LoadMdlRef and LoadIODevice, so they are
        // released here and nowhere else.
        foreach(ModelDataSet mds in dictionary.Values)
        {
          mds.Dispose();
        }
        dictionary.Clear();
        dictionary = null;
      }

      // The IO subsystem and the extra IO files are merged only after all model references. Their
      // offsets therefore follow every referenced row.
      if (this.UseIOConfig)
      {
        ModelDataSet.SubSystemRow ioSubSystemRow = AddExtraSubSystemRow(modelDataSet, "IO");
        this.LoadCANSignal(modelDataSet, ioSubSystemRow, ref subsysIndex);
        this.LoadRelay(modelDataSet, ioSubSystemRow, ref subsysIndex);
        this.LoadStandardInfo(modelDataSet, ioSubSystemRow, ref subsysIndex);
      }

      String[] prohibitChars = Configuration.ProhibitCharForSubsystemName;
      // Naming is validated after all merges, so the added subsystems are checked as well.
      ValidateSubsystemName(modelDataSet.SubSystem, prohibitChars);

      // Must run last, once every parameter row, including merged ones, is in its final order.
      this.UpdateParameterMDIndex(modelDataSet, supportAllModelDataType);
    }

    /// <summary>
    /// Adds an extra <see cref="ModelDataSet.SubSystemRow"/> that doesn't have any native correspondence representation.
    /// </summary>
    /// <param name="modelDataSet">The <see cref="ModelDataSet"/> from which to extract the <see cref="ModelDataSet.SubSystemRow"/>.</param>
    /// <param name="name">The name of the <see cref="ModelDataSet.SubSystemRow"/> to be added.</param>
    /// <returns>A new <see cref="ModelDataSet.SubSystemRow"/>.</returns>
    protected ModelDataSet.SubSystemRow AddExtraSubSystemRow(ModelDataSet modelDataSet, String name)
    {
      // The new row's index equals the current row count, i.e. the next free index. Its parent
      // index of -1 marks it as having no parent.
      int subsysIdxOffset = modelDataSet.SubSystem.Rows.Count;
      ModelDataSet.SubSystemRow newSubSysRow = modelDataSet.SubSystem.AddSubSystemRow(subsysIdxOffset, name, name, -1, name, name);

      return (newSubSysRow);
    }

    /// <summary>
    /// Loads a model reference block.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="blockRow">The model reference block.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    /// <param name="dictionary">The dictionary to hold the loaded <see cref="ModelDataSet"/>.</param>
    protected void LoadMdlRefBlock(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ref int subsysIndex, Dictionary<String, ModelDataSet> dictionary)
    {
      // Record where this reference's System and FixedPoint rows will start, before any are
      // appended. LoadMdlRefSignal and LoadMdlRefParameter later read these offsets from the block
      // row to rebase the copied signal and parameter indices.
      blockRow.SysIdxOffset = modelDataSet.System.Rows.Count;
      blockRow.FixedPointIdxOffset = modelDataSet.FixedPoint.Rows.Count;

      ModelDataSet mdlRef = null;
      // A file already in the dictionary is reused and not parsed again. The same reference file
      // used by several blocks is read only once, and each block still gets its own copy of the
      // rows.
      if (dictionary.ContainsKey(blockRow.MdlRefFile))
      {
        mdlRef = dictionary[blockRow.MdlRefFile];
      }
      else if (Path.GetExtension(blockRow.MdlRefFile) == ".iodevinfo")
      {
        if (this.UseIOConfig)
        {
          mdlRef = this.LoadIODevice(blockRow, dictionary);
        }
      }
      else
      {
        mdlRef = this.LoadMdlRef(blockRow, dictionary);
      }

      // A missing .iodevinfo file, or IO configuration being off, leaves this block without
      // expansion.
      if (mdlRef == null)
        return;

      // Taken before AddSubsystemRow appends anything. The referenced model's subsystem indices
      // are shifted by the current row count, e.g. 5 existing rows turn its index 0 into 5.
      int subsysIdxOffset = modelDataSet.SubSystem.Rows.Count;
      this.AddSubsystemRow(modelDataSet, blockRow, ref subsysIndex, mdlRef, subsysIdxOffset);
      this.AddSystemRow(modelDataSet, blockRow, mdlRef);
      List<ModelDataSet.BlockRow> newModelReferenceBlockRows = this.AddBlockRow(modelDataSet, blockRow, mdlRef, subsysIdxOffset);

      this.AddFixedPointRow(modelDataSet, blockRow, mdlRef);
      this.AddMdlRefSignalRow(modelDataSet, blockRow, mdlRef);
      this.AddMdlRefParameterRow(modelDataSet, blockRow, mdlRef);

      // Nested ModelReference blocks are expanded depth-first after this model's rows are in
      // place. Their own offsets are then taken from the grown tables.
      foreach (ModelDataSet.BlockRow br in newModelReferenceBlockRows)
      {
        this.LoadMdlRefBlock(modelDataSet, br, ref subsysIndex, dictionary);
      }

      newModelReferenceBlockRows.Clear();
      newModelReferenceBlockRows = null;
    }

    /// <summary>
    /// Loads a model reference signal.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="mdlRefSignalRow">The model reference signal.</param>
    /// <param name="dictionary"></param>
    protected void LoadMdlRefSignal(ModelDataSet modelDataSet, ModelDataSet.MdlRefSignalRow mdlRefSignalRow, Dictionary<String, ModelDataSet> dictionary)
    {
      ModelDataSet mdlRef = null;
      if (dictionary.ContainsKey(mdlRefSignalRow.MdlRefFile))
      {
        mdlRef = dictionary[mdlRefSignalRow.MdlRefFile];
      }
      else if (Path.GetExtension(mdlRefSignalRow.MdlRefFile) != ".iodevinfo")
      {
        throw new InvalidOperationException();
      }

      if (mdlRef == null)
        return;

      ModelDataSet.BlockRow blockRow = mdlRefSignalRow.BlockRowParent;
      int indexOffset = modelDataSet.Signal.Rows.Count;
      // Signal indices continue after the current rows. System and fixed-point indices are rebased
      // with the offsets stored on the owning block.
      this.AddSignalRow(modelDataSet, mdlRef, indexOffset, blockRow.SysIdxOffset, blockRow.FixedPointIdxOffset);
    }

    /// <summary>
    /// Loads a model reference parameter.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="mdlRefParameterRow">The model reference parameter.</param>
    /// <param name="dictionary"></param>
    protected void LoadMdlRefParameter(ModelDataSet modelDataSet, ModelDataSet.MdlRefParameterRow mdlRefParameterRow, Dictionary<String, ModelDataSet> dictionary)
    {
      ModelDataSet mdlRef = null;
      if (dictionary.ContainsKey(mdlRefParameterRow.MdlRefFile))
      {
        mdlRef = dictionary[mdlRefParameterRow.MdlRefFile];
      }
      else if (Path.GetExtension(mdlRefParameterRow.MdlRefFile) != ".iodevinfo")
      {
        throw new InvalidOperationException();
      }

      if (mdlRef == null)
        return;

      ModelDataSet.BlockRow blockRow = mdlRefParameterRow.BlockRowParent;
      int indexOffset = modelDataSet.Parameter.Rows.Count;
      this.AddParameterRow(modelDataSet, mdlRef, indexOffset, blockRow.SysIdxOffset, blockRow.FixedPointIdxOffset);
    }

    /// <summary>
    /// Loads IO cansiginfo file.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="subSystemRow">The new parent model of model reference block.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    protected void LoadCANSignal(ModelDataSet modelDataSet, ModelDataSet.SubSystemRow subSystemRow, ref int subsysIndex)
    {
      String filePath = Path.Combine(this.IOProjectPath, "CANSignal.cansiginfo");
      if (File.Exists(filePath))
      {
        EventLog.WriteLog(Properties.Resources.EventLog_ReadCANSignalInfoFile, filePath);

        InfoFileParser parser = new InfoFileParser();
        parser.IgnoreBadLineTrace = false;
        parser.Source = "cansiginfo";
        using (ModelDataSet mds = parser.Read(filePath))
        {
          this.LoadExtraDataSet(modelDataSet, subSystemRow, ref subsysIndex, mds);
        }
      }
    }

    /// <summary>
    /// Loads IO relayinfo file.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="subSystemRow">The new parent model of model reference block.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    protected void LoadRelay(ModelDataSet modelDataSet, ModelDataSet.SubSystemRow subSystemRow, ref int subsysIndex)
    {
      String filePath = Path.Combine(this.IOProjectPath, "Relay.relayinfo");
      if (File.Exists(filePath))
      {
        EventLog.WriteLog(Properties.Resources.EventLog_ReadRelayInfoFile, filePath);

        InfoFileParser parser = new InfoFileParser();
        parser.IgnoreBadLineTrace = false;
        parser.Source = "relayinfo";
        using (ModelDataSet mds = parser.Read(filePath))
        {
          this.LoadExtraDataSet(modelDataSet, subSystemRow, ref subsysIndex, mds);
        }
      }
    }

    /// <summary>
    /// Loads IO standard info file.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="subSystemRow">The new parent model of model reference block.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    protected void LoadStandardInfo(ModelDataSet modelDataSet, ModelDataSet.SubSystemRow subSystemRow, ref int subsysIndex)
    {
      foreach(InfoDef info in this.StandardInfoDefs)
      {
        String filePath = Path.Combine(this.IOProjectPath, info.FileName);
        if (File.Exists(filePath))
        {
          EventLog.WriteLog(Properties.Resources.EventLog_ReadStandardInfoFile, filePath);

          InfoFileParser parser = new InfoFileParser();
          parser.IgnoreBadLineTrace = false;
          parser.Source = "standardinfo";
          using (ModelDataSet mds = parser.Read(filePath))
          {
            this.LoadExtraDataSet(modelDataSet, subSystemRow, ref subsysIndex, mds);
          }
        }
      }
    }

    /// <summary>
    /// Loads an extra <see cref="ModelDataSet"/> instance to a target model.
    /// </summary>
    /// <param name="modelDataSet">The target model.</param>
    /// <param name="subSystemRow">The new parent model of model reference block.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    /// <param name="extraDataSet">The extra <see cref="ModelDataSet"/>.</param>
    protected void LoadExtraDataSet(ModelDataSet modelDataSet, ModelDataSet.SubSystemRow subSystemRow, ref int subsysIndex, ModelDataSet extraDataSet)
    {
      //
      // Rows in the top-level SubSystem do not have a corresponding MdlRefFile. So we use the given subsystem row instead.
      //
      int subsysIdxOffset = modelDataSet.SubSystem.Rows.Count;
      this.AddSubsystemRow(modelDataSet, subSystemRow, ref subsysIndex, extraDataSet, subsysIdxOffset);

      int sysIndexOffset = modelDataSet.System.Rows.Count;
      this.AddSystemRow(modelDataSet, extraDataSet, sysIndexOffset);
      // The returned list is null here because no type is passed. Extra files are never scanned
      // for nested references.
      this.AddBlockRow(modelDataSet, extraDataSet, sysIndexOffset, subsysIdxOffset);

      int fixedPointIndexOffset = modelDataSet.FixedPoint.Rows.Count;
      this.AddFixedPointRow(modelDataSet, extraDataSet, fixedPointIndexOffset);

      int indexOffset = modelDataSet.Signal.Rows.Count;
      this.AddSignalRow(modelDataSet, extraDataSet, indexOffset, sysIndexOffset, fixedPointIndexOffset);
      indexOffset = modelDataSet.Parameter.Rows.Count;
      this.AddParameterRow(modelDataSet, extraDataSet, indexOffset, sysIndexOffset, fixedPointIndexOffset);
    }

    /// <summary>
    /// Validates the name for <paramref name="subSystemDataTable"/> and replaces it with valid one.
    /// </summary>
    /// <param name="subSystemDataTable">The table to be validated.</param>
    /// <param name="prohibitChars">The prohibited characters.</param>
    protected void ValidateSubsystemName(ModelDataSet.SubSystemDataTable subSystemDataTable, String[] prohibitChars)
    {
      Dictionary<String, Int32> dictionary = new Dictionary<String, Int32>();
      foreach (ModelDataSet.SubSystemRow row in subSystemDataTable.Rows)
      {
        // Prohibited characters are replaced with "_" before the full path is checked for
        // duplicates.
        row.NameReplaced = CommonUtil.GetReplacedText(row.Name, prohibitChars, "_");

        string name = ModelDataSetUtil.GetSubsystemFullPathReplaced(row);

        // A duplicate full path gets a counter suffix, e.g. a second "a_b" becomes "a_b1" and a
        // third "a_b2". The dictionary is keyed on the path taken before the suffix is added.
        if (dictionary.ContainsKey(name))
        {
          int count = dictionary[name];
          row.NameReplaced += count;
          dictionary[name] += 1;
        }
        else
        {
          dictionary.Add(name, 1);
        }
      }

      dictionary.Clear();
      dictionary = null;
    }

    /// <summary>
    /// Updates the <see cref="ModelDataSet.ParameterRow"/>
    /// </summary>
    /// <param name="modelDataSet">The model for which <see cref="ModelDataSet.ParameterRow"/>s are to be updated.</param>
    /// <param name="supportAllModelDataType"></param>
    protected void UpdateParameterMDIndex(ModelDataSet modelDataSet, Boolean supportAllModelDataType)
    {
      // MDIndex is the start of each parameter in the flat init value array. For example, a 2x3
      // parameter at 0 moves the next one to 6, or to 12 when it is complex and all data types are
      // supported.
      int mdIndex = 0;
      foreach (ModelDataSet.ParameterRow row in modelDataSet.Parameter.Rows)
      {
        row.MDIndex = mdIndex;
        int rowAndColSizeValue = row.ColSize * row.RowSize;
        if (supportAllModelDataType && (row.IsComplex > 0))
        {
          rowAndColSizeValue = rowAndColSizeValue * 2;
        }
        mdIndex += rowAndColSizeValue;
      }
    }

    /// <summary>
    /// Updates init value
    /// </summary>
    /// <param name="systemDefinition">SystemDefinition instance</param>
    /// <param name="modelDataSet">ModelDataSet instance</param>
    protected void UpdateInitValueTable(SystemDefinition systemDefinition, ModelDataSet modelDataSet)
    {
      if (systemDefinition == null) throw new ArgumentNullException("systemDefinition");
      if (modelDataSet == null) throw new ArgumentNullException("modelDataSet");

      #region init value table
      IDictionary<int, IList<double>> initValueTable = MD.PrmDM.InitValueTable;
      double[] initValue = null;
      int parameterSize = 0;

      if (modelDataSet.Parameter.Count > 0)
      {
        ModelDataSet.ParameterRow lastParameterRow = modelDataSet.Parameter.Last<ModelDataSet.ParameterRow>();
        // The array size is the last row's start plus its element count. The doubling for complex
        // values is not applied here.
        parameterSize = lastParameterRow.MDIndex + (lastParameterRow.ColSize * lastParameterRow.RowSize);
      }

      if (initValueTable.ContainsKey(systemDefinition.ModelIndex))
      {
        // For cache sync (in one set of UUT/TU, the access path for init value may be changed)
        initValue = initValueTable[systemDefinition.ModelIndex] as double[];
        if (initValue != null)
        {
          if (initValue.Length == parameterSize)
          {
            Array.Clear(initValue, 0, parameterSize);
          }
          else
          {
            Array.Resize(ref initValue, parameterSize);
          }
        }
        initValueTable.Remove(systemDefinition.ModelIndex);
      }
      if (initValue == null)
      {
        initValue = new double[parameterSize];
      }

      foreach (ModelDataSet.ParameterRow row in modelDataSet.Parameter.Rows)
      {
        if (!ModelDataSetUtil.ValidateParameterRow(row))
        {
          continue;
        }

        double[] values = ModelDataSetUtil.GetValue(row);
        int mdIndex = row.MDIndex;
        int rowAndColSizeValue = row.ColSize * row.RowSize;
        // A length mismatch is only logged. Extra values are dropped, and missing ones leave
        // zeros.
        if (values.Length != rowAndColSizeValue)
        {
          EventLog.WriteLog(Properties.Resources.EventLog_ParameterValueLengthMismatch, row.Identifier, rowAndColSizeValue, values.Length);
        }
        for (int i = 0; i < rowAndColSizeValue; i++)
        {
          if (i >= values.Length)
          {
            break;
          }
          initValue[i + mdIndex] = values[i];
        }
      }
      initValueTable.Add(systemDefinition.ModelIndex, initValue);
      #endregion
    }

    /// <summary>
    /// Load io signal.
    /// </summary>
    /// <param name="systemDefinition">SystemDefinition instance</param>
    protected void LoadIOSignal(SystemDefinition systemDefinition)
    {
      String signalFilePath = Path.Combine(this.IOProjectPath, IOSigInfoFile.NAME);
      if (File.Exists(signalFilePath))
      {
        EventLog.WriteLog(Properties.Resources.EventLog_ReadIOSignalInfoFile, signalFilePath);
        using (IOSigInfo mapInfo = IOSigInfoFile.Read(signalFilePath))
        {
          this.MD.SigDM.AddSignalDefinition(systemDefinition, mapInfo, String.Empty);
          this.MD.PrmDM.AddParameterDefinition(systemDefinition, mapInfo, string.Empty);
        }
      }
    }

    /// <summary>
    /// Load signal info file.
    /// </summary>
    /// <param name="systemDefinition">SystemDefinition instance</param>
    protected void LoadSignalInfo(SystemDefinition systemDefinition)
    {
      foreach (InfoDef info in this.SignalInfoDefs)
      {
        String signalFilePath = Path.Combine(this.IOProjectPath, info.FileName);
        if (File.Exists(signalFilePath))
        {
          EventLog.WriteLog(Properties.Resources.EventLog_ReadIOSignalInfoFile, signalFilePath);
          using (IOSigInfo mapInfo = SignalInfoFile.Read(signalFilePath))
          {
            this.MD.SigDM.AddSignalDefinition(systemDefinition, mapInfo, info.NodeName);
            this.MD.PrmDM.AddParameterDefinition(systemDefinition, mapInfo, info.NodeName);
          }
        }
      }
    }

    /// <summary>
    /// Loads iodevinfo.
    /// </summary>
    /// <param name="blockRow"></param>
    /// <param name="dictionary"></param>
    /// <returns></returns>
    protected ModelDataSet LoadIODevice(ModelDataSet.BlockRow blockRow, Dictionary<String, ModelDataSet> dictionary)
    {
      ModelDataSet mdlRef;
      String filePath = Path.Combine(this.IOProjectPath, this.IODeviceInfoFileName);
      if (File.Exists(filePath))
      {
        EventLog.WriteLog(Properties.Resources.EventLog_ReadIODeviceInfoFile, filePath);
        InfoFileParser parser = new InfoFileParser();
        parser.IgnoreBadLineTrace = false;
        parser.Source = "iodevinfo";
        mdlRef = parser.Read(filePath);
        // Cached under the block's MdlRefFile, even though the file actually read is
        // IODeviceInfoFileName from the IO project.
        dictionary.Add(blockRow.MdlRefFile, mdlRef);
      }
      else
      {
        mdlRef = null;
      }

      return (mdlRef);
    }

    /// <summary>
    /// Loads mdlref.
    /// </summary>
    /// <param name="blockRow"></param>
    /// <param name="dictionary"></param>
    /// <returns></returns>
    /// <exception cref="FileNotFoundException"></exception>
    protected ModelDataSet LoadMdlRef(ModelDataSet.BlockRow blockRow, Dictionary<String, ModelDataSet> dictionary)
    {
      ModelDataSet mdlRef;
      String filePath = Path.Combine(this.DirPath, blockRow.MdlRefFile);
      if (File.Exists(filePath))
      {
        EventLog.WriteLog(Properties.Resources.EventLog_ReadModelInfoFile, filePath);
        InfoFileParser parser = new InfoFileParser();
        mdlRef = parser.Read(filePath);
        dictionary.Add(blockRow.MdlRefFile, mdlRef);
      }
      else
      {
        // A missing referenced model file is an error. A missing .iodevinfo file, by contrast, is
        // skipped.
        throw new FileNotFoundException(String.Format(Properties.Resources.Error_NotFoundFile, filePath));
      }

      return (mdlRef);
    }

    /// <summary>
    /// Adds a new SubSystemRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">This block row will be the parent of the added SubSystemRow.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    /// <param name="mdlRef">The reference ModelDataSet.</param>
    /// <param name="subsysIdxOffset"></param>
    protected void AddSubsystemRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ref int subsysIndex, ModelDataSet mdlRef, Int32 subsysIdxOffset)
    {
      this.AddSubsystemRow(modelDataSet, blockRow, null, ref subsysIndex, mdlRef, subsysIdxOffset);
    }

    /// <summary>
    /// Adds a new SubSystemRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="subSystemRow">This subSystemRow will be the parent of the added SubSystemRow.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    /// <param name="extraDataSet">The ModelDataSet to be added.</param>
    /// <param name="subsysIdxOffset"></param>
    protected void AddSubsystemRow(ModelDataSet modelDataSet, ModelDataSet.SubSystemRow subSystemRow, ref int subsysIndex, ModelDataSet extraDataSet, Int32 subsysIdxOffset)
    {
      this.AddSubsystemRow(modelDataSet, null, subSystemRow, ref subsysIndex, extraDataSet, subsysIdxOffset);
    }

    /// <summary>
    /// Adds a new SubSystemRow with given <see cref="ModelDataSet.BlockRow"/> or <see cref="ModelDataSet.SubSystemRow"/>.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">The parent BlockRow for the added SubSystemRow.</param>
    /// <param name="subSystemRow">The parent SubSystemRow for the added SubSystemRow.</param>
    /// <param name="subsysIndex">The current index of subsystem.</param>
    /// <param name="extraDataSet">The ModelDataSet to be used to add SubSystemRow.</param>
    /// <param name="subsysIdxOffset"></param>
    protected void AddSubsystemRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ModelDataSet.SubSystemRow subSystemRow, ref int subsysIndex, ModelDataSet extraDataSet, Int32 subsysIdxOffset)
    {
      // The root row (index 0) takes its parent from the referencing block or from the given
      // subsystem. Other rows have their parent index shifted by the offset. An index of -1 is
      // kept as is, meaning "none".
      foreach (ModelDataSet.SubSystemRow ssr in extraDataSet.SubSystem.Rows)
      {
        ModelDataSet.SubSystemRow newRow = modelDataSet.SubSystem.NewSubSystemRow();
        if (ssr.Index == 0)
        {
          if (blockRow != null)
          {
            newRow.Name = blockRow.Name;
            newRow.SLName = blockRow.SLName;
            newRow.ParentIdx = blockRow.SubSysIdx;
          }
          else if (subSystemRow != null)
          {
            newRow.Name = ssr.SLName;
            newRow.SLName = ssr.SLName;
            newRow.ParentIdx = subSystemRow.Index;
          }
        }
        else
        {
          newRow.Name = ssr.Name;
          newRow.SLName = ssr.SLName;
          newRow.ParentIdx = subsysIdxOffset + ssr.ParentIdx;
        }
        // For example, with an offset of 5, a referenced index of 2 becomes 7 and -1 stays -1.
        newRow.Index = ssr.Index > -1 ? subsysIdxOffset + ssr.Index : ssr.Index;
        newRow.ID = "mr" + subsysIndex;
        modelDataSet.SubSystem.AddSubSystemRow(newRow);
        subsysIndex++;
      }
    }

    /// <summary>
    /// Adds a new SystemRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">This blockRow will be used to get SysIdxOffset which is used to update the newly added SystemRow.</param>
    /// <param name="mdlRef">The ModelDataSet which contains SystemRows to be added.</param>
    protected void AddSystemRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ModelDataSet mdlRef)
    {
      this.AddSystemRow(modelDataSet, mdlRef, blockRow.SysIdxOffset);
    }

    /// <summary>
    /// Adds a new SystemRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="extraDataSet">The extra ModelDataSet.</param>
    /// <param name="sysIdxOffset">The system index offset.</param>
    protected void AddSystemRow(ModelDataSet modelDataSet, ModelDataSet extraDataSet, Int32 sysIdxOffset)
    {
      foreach (ModelDataSet.SystemRow sr in extraDataSet.System.Rows)
      {
        ModelDataSet.SystemRow newRow = modelDataSet.System.NewSystemRow();
        newRow.Index = sr.Index > -1 ? sysIdxOffset + sr.Index : sr.Index;
        newRow.Name = sr.Name;
        modelDataSet.System.AddSystemRow(newRow);
      }
    }

    /// <summary>
    /// Adds a new BlockRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">This blockRow's SysIdxOffset is used to update the newly added SystemRow.</param>
    /// <param name="mdlRef">The extra ModelDataSet.</param>
    /// <param name="subsysIdxOffset"></param>
    /// <returns></returns>
    protected List<ModelDataSet.BlockRow> AddBlockRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ModelDataSet mdlRef, Int32 subsysIdxOffset)
    {
      return (this.AddBlockRow(modelDataSet, mdlRef, blockRow.SysIdxOffset, subsysIdxOffset, "ModelReference"));
    }

    /// <summary>
    /// Adds a new BlockRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="extraDataSet">The extra ModelDataSet.</param>
    /// <param name="type"></param>
    /// <param name="sysIdxOffset">The system index offset.</param>
    /// <param name="subsysIdxOffset">The subsystem index offset.</param>
    protected List<ModelDataSet.BlockRow> AddBlockRow(ModelDataSet modelDataSet, ModelDataSet extraDataSet, Int32 sysIdxOffset, Int32 subsysIdxOffset, String type = "")
    {
      // The list is collected only when a type is given, and only rows of that type are returned
      // for further expansion.
      List<ModelDataSet.BlockRow> newModelReferenceBlockRows = (String.IsNullOrEmpty(type) ? null : new List<ModelDataSet.BlockRow>());
      foreach (ModelDataSet.BlockRow br in extraDataSet.Block.Rows)
      {
        ModelDataSet.BlockRow newRow = modelDataSet.Block.NewBlockRow();
        // Block indices are not rebased. They stay local to their system, which is itself rebased
        // through SysIdx.
        newRow.Index = br.Index;
        newRow.Name = br.Name;
        newRow.SLName = br.SLName;
        newRow.Type = br.Type;
        newRow.SubSysIdx = br.SubSysIdx > -1 ? subsysIdxOffset + br.SubSysIdx : br.SubSysIdx;
        newRow.SysIdx = br.SysIdx > -1 ? sysIdxOffset + br.SysIdx : br.SysIdx;
        newRow.MdlRefFile = br.MdlRefFile;
        newRow.SignalCount = br.SignalCount;
        modelDataSet.Block.AddBlockRow(newRow);
        if (newModelReferenceBlockRows != null && newRow.Type == type)
        {
          newModelReferenceBlockRows.Add(newRow);
        }
      }

      return (newModelReferenceBlockRows);
    }

    /// <summary>
    /// Adds a new FixedPointRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">This blockRow's FixedPointIdxOffset is used to update the newly added FixedPointRow.</param>
    /// <param name="mdlRef">The extra ModelDataSet.</param>
    protected void AddFixedPointRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ModelDataSet mdlRef)
    {
      this.AddFixedPointRow(modelDataSet, mdlRef, blockRow.FixedPointIdxOffset);
    }

    /// <summary>
    /// Adds a new FixedPointRow.
    /// </summary>
    /// <param name="modelDataSet"></param>
    /// <param name="extraDataSet"></param>
    /// <param name="fixedPointIdxOffset"></param>
    protected void AddFixedPointRow(ModelDataSet modelDataSet, ModelDataSet extraDataSet, Int32 fixedPointIdxOffset)
    {
      foreach (ModelDataSet.FixedPointRow fp in extraDataSet.FixedPoint.Rows)
      {
        ModelDataSet.FixedPointRow newRow = modelDataSet.FixedPoint.NewFixedPointRow();
        newRow.Index = fp.Index > -1 ? fixedPointIdxOffset + fp.Index : fp.Index;
        newRow.IsSigned = fp.IsSigned;
        newRow.RequiredBits = fp.RequiredBits;
        newRow.FixedExp = fp.FixedExp;
        newRow.FracSlope = fp.FracSlope;
        newRow.Bias = fp.Bias;

        modelDataSet.FixedPoint.AddFixedPointRow(newRow);
      }
    }

    /// <summary>
    /// Adds a new SignalRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="extraDataSet">The extra ModelDataSet.</param>
    /// <param name="indexOffset">The start index for a new SignalRow.</param>
    /// <param name="sysIdxOffset">This sysIdxOffset is used to update the newly added SignalRow.</param>
    /// <param name="fixedPointIdxOffset">This fixedPointIdxOffset is used to update the newly added SignalRow.</param>
    protected void AddSignalRow(ModelDataSet modelDataSet, ModelDataSet extraDataSet, Int32 indexOffset, Int32 sysIdxOffset, Int32 fixedPointIdxOffset)
    {
      foreach (ModelDataSet.SignalRow sr in extraDataSet.Signal.Rows)
      {
        ModelDataSet.SignalRow newRow = modelDataSet.Signal.NewSignalRow();
        newRow.Index = sr.Index > -1 ? indexOffset + sr.Index : sr.Index;
        newRow.SigLabel = sr.SigLabel;
        newRow.Identifier = sr.Identifier;
        newRow.SysIdx = sr.SysIdx > -1 ? sysIdxOffset + sr.SysIdx : sr.SysIdx;
        newRow.BlkIdx = sr.BlkIdx;
        newRow.PortIdx = sr.PortIdx;
        newRow.RowSize = sr.RowSize;
        newRow.ColSize = sr.ColSize;
        newRow.Dimensions = sr.Dimensions;
        newRow.DataType = sr.DataType;
        newRow.IsComplex = sr.IsComplex;
        newRow.TID = sr.TID;
        newRow.FixedPointIdx = sr.FixedPointIdx > -1 ? fixedPointIdxOffset + sr.FixedPointIdx : sr.FixedPointIdx;
        newRow.EnumTypeIdx = sr.EnumTypeIdx;
        newRow.BusObjIdx = sr.BusObjIdx;
        newRow.IsSimDataObj = sr.IsSimDataObj;
        newRow.StorageClass = sr.StorageClass;
        newRow.Source = sr.Source;

        modelDataSet.Signal.AddSignalRow(newRow);
      }
    }

    /// <summary>
    /// Adds a new ParameterRow.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="extraDataSet">The extra ModelDataSet.</param>
    /// <param name="indexOffset">The start index for a new ParameterRow.</param>
    /// <param name="sysIdxOffset">This sysIdxOffset is used to update the newly added ParameterRow.</param>
    /// <param name="fixedPointIdxOffset">This fixedPointIdxOffset is used to update the newly added ParameterRow.</param>
    protected void AddParameterRow(ModelDataSet modelDataSet, ModelDataSet extraDataSet, Int32 indexOffset, Int32 sysIdxOffset, Int32 fixedPointIdxOffset)
    {
      foreach (ModelDataSet.ParameterRow pr in extraDataSet.Parameter.Rows)
      {
        ModelDataSet.ParameterRow newRow = modelDataSet.Parameter.NewParameterRow();
        newRow.Index = pr.Index > -1 ? indexOffset + pr.Index : pr.Index;
        newRow.Name = pr.Name;
        newRow.Identifier = pr.Identifier;
        newRow.SysIdx = pr.SysIdx > -1 ? sysIdxOffset + pr.SysIdx : pr.SysIdx;
        newRow.BlkIdx = pr.BlkIdx;
        newRow.RowSize = pr.RowSize;
        newRow.ColSize = pr.ColSize;
        newRow.Dimensions = pr.Dimensions;
        newRow.DataType = pr.DataType;
        newRow.IsComplex = pr.IsComplex;
        newRow.Value = pr.Value;
        newRow.FixedPointIdx = pr.FixedPointIdx > -1 ? fixedPointIdxOffset + pr.FixedPointIdx : pr.FixedPointIdx;
        newRow.EnumTypeIdx = pr.EnumTypeIdx;
        newRow.IsSimDataObj = pr.IsSimDataObj;
        newRow.StorageClass = pr.StorageClass;
        // The copied value is a placeholder. UpdateParameterMDIndex later renumbers every
        // parameter.
        newRow.MDIndex = pr.MDIndex;
        newRow.Source = pr.Source;

        modelDataSet.Parameter.AddParameterRow(newRow);
      }
    }

    /// <summary>
    /// Adds a new <see cref="ModelDataSet.MdlRefSignalRow"/>.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">This blockRow's SysIdxOffset is used to update the newly added MdlRefSignalRow.</param>
    /// <param name="mdlRef">The extra ModelDataSet.</param>
    protected void AddMdlRefSignalRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ModelDataSet mdlRef)
    {
      // Only when this block itself has an entry in MdlRefSignal are the referenced model's
      // entries copied. They are inserted directly after that entry so the foreach in
      // AdjustModelDataSet still reaches them; nested references are then resolved in the same
      // pass.
      DataRow[] drs = modelDataSet.MdlRefSignal.Select(string.Format("SysIdx = '{0}' AND BlkIdx = '{1}'", blockRow.SysIdx, blockRow.Index));
      if (drs.Length == 0)
        return;

      // Position just after the first matching entry. Each inserted row advances it, so the
      // referenced model's rows keep their order, e.g. a match at 2 gives insertions at 3, 4, 5.
      int index = modelDataSet.MdlRefSignal.Rows.IndexOf(drs[0]) + 1;
      foreach (ModelDataSet.MdlRefSignalRow mdlRef_mrsr in mdlRef.MdlRefSignal.Rows)
      {
        ModelDataSet.MdlRefSignalRow newRow = modelDataSet.MdlRefSignal.NewMdlRefSignalRow();
        newRow.SysIdx = mdlRef_mrsr.SysIdx > -1 ? blockRow.SysIdxOffset + mdlRef_mrsr.SysIdx : mdlRef_mrsr.SysIdx;
        newRow.BlkIdx = mdlRef_mrsr.BlkIdx;
        newRow.MdlRefFile = mdlRef_mrsr.MdlRefFile;

        modelDataSet.MdlRefSignal.Rows.InsertAt(newRow, index);
        index++;
      }
    }

    /// <summary>
    /// Adds a new <see cref="ModelDataSet.MdlRefParameterRow"/>.
    /// </summary>
    /// <param name="modelDataSet">The target ModelDataSet.</param>
    /// <param name="blockRow">This blockRow's SysIdxOffset is used to update the newly added MdlRefParameterRow.</param>
    /// <param name="mdlRef">The extra ModelDataSet.</param>
    protected void AddMdlRefParameterRow(ModelDataSet modelDataSet, ModelDataSet.BlockRow blockRow, ModelDataSet mdlRef)
    {
      // The parameter counterpart of AddMdlRefSignalRow. The new rows are inserted right after the
      // matching entry so the enclosing foreach over MdlRefParameter still visits them.
      DataRow[] drs = modelDataSet.MdlRefParameter.Select(string.Format("SysIdx = '{0}' AND BlkIdx = '{1}'", blockRow.SysIdx, blockRow.Index));
      if (drs.Length == 0)
        return;

      int index = modelDataSet.MdlRefParameter.Rows.IndexOf(drs[0]) + 1;
      foreach (ModelDataSet.MdlRefParameterRow mdlRef_mrsr in mdlRef.MdlRefParameter.Rows)
      {
        ModelDataSet.MdlRefParameterRow newRow = modelDataSet.MdlRefParameter.NewMdlRefParameterRow();
        newRow.SysIdx = mdlRef_mrsr.SysIdx > -1 ? blockRow.SysIdxOffset + mdlRef_mrsr.SysIdx : mdlRef_mrsr.SysIdx;
        newRow.BlkIdx = mdlRef_mrsr.BlkIdx;
        newRow.MdlRefFile = mdlRef_mrsr.MdlRefFile;

        modelDataSet.MdlRefParameter.Rows.InsertAt(newRow, index);
        index++;
      }
    }
    #endregion

    #endregion
  }
}

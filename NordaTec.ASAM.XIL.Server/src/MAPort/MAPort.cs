namespace NordaTec.ASAM.XIL.Server.MAPort
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Diagnostics;
  using global::ASAM.XIL.Interfaces.Testbench.Common.Error;
  using global::ASAM.XIL.Interfaces.Testbench.Common.Capturing;
  using global::ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
  using global::ASAM.XIL.Interfaces.Testbench.Common.TargetScript;
  using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
  using global::ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
  using global::ASAM.XIL.Interfaces.Testbench.Common.VariableRef.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.MAPort;
  using global::ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
  using global::ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
  using global::ASAM.XIL.Implementation.Testbench.Common.Error;
  using NordaTec.ASAM.XIL.Server.Common.Capturing;
  using NordaTec.ASAM.XIL.Server.Common.VariableRef;
  using NordaTec.ASAM.XIL.Server.Common.Error;
  using NordaTec.ASAM.XIL.Server.Common.SignalGenerator;

  using TorveVia.Interface;
  using TorveVia.Interface.Common;
  using TorveVia.Interface.Enum.Log;
  using TorveVia.Interface.MAPort;
  using Model;

  /// <summary>
  /// Class which implements the MAPort
  /// </summary>
  public class MAPort : IMAPort
  {
    private ILog m_log = null;
    private MAPortConfig _aDXConfig = null;

    private IADXMAPort m_testBenchMAPort = null;

    private TorveVia.calneNixCommon.LogTraceListener m_traceListener = null;


    #region DllImport
    [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
    static extern bool SetDllDirectory(string lpPathName);
    #endregion

    #region implementation of IMAPort


    #region properties

    /// <summary>
    /// Gets the data log manager.
    /// </summary>
    /// <value>TcNgiDataLogManager object</value>
    public TcNgiDataLogManager DataLogManager { get; private set; }

    /// <summary>
    /// Gets the data loader manager.
    /// </summary>
    /// <value>DataLoaderManager object</value>
    public DataLoaderManager DataLoaderManager { get; private set; }

    /// <summary>
    /// Gets the calneNix Core object
    /// </summary>
    /// <value>Core</value>
    public Core ModelCore => m_testBenchMAPort?.ModelCore;

    /// <summary>
    /// Gets the MAPort configuration.
    /// </summary>
    /// <value>The IMAPortConfig.</value>
    public IMAPortConfig Configuration
    {
      get { return _aDXConfig; }
    }

    /// <summary>
    ///Gets the current state of the MAPort.
    /// </summary>
    /// <value>The MAPortState.</value>
    public MAPortState State => (MAPortState)(m_testBenchMAPort?.State).Value;

    /// <summary>
    /// Gets the name of the MAPort.
    /// </summary>
    /// <value>The name.</value>
    public string Name => m_testBenchMAPort.Name;

    /// <summary>
    /// Gets the step size of the simulation.
    /// </summary>
    /// <value>The simulation step size.</value>
    public double SimulationStepSize
    {
      get
      {
        CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
        return m_testBenchMAPort.SimulationStepSize;
      }
    }

    /// <summary>
    /// Gets the time (in seconds) between two acquisition events of the output data blocks.
    /// </summary>
    /// <value>The DAQ clock in seconds.</value>
    /// <exception cref="System.NotImplementedException">DAQ Clock</exception>
    public double DAQClock
    {
        get
        {
            CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Gets or sets the breakpoint.
    /// </summary>
    /// <value>The IMAPortBreakpoint.</value>
    public IMAPortBreakpoint Breakpoint
    {
      get
      {
        CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

        return null;
      }
      set
      {
        CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
        return;
      }
    }

    /// <summary>
    /// Gets the available tasks.
    /// </summary>
    /// <value>The task names.</value>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public IList<string> TaskNames
    {
        get
        {
            CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

            return m_testBenchMAPort?.TaskNames;
        }
    }

    /// <summary>
    /// Gets the task infos.
    /// </summary>
    /// <value>The IList<ITaskInfo>.</value>
    public IList<ITaskInfo> TaskInfos
    {
      get
      {
        CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

        return ADXUtility.ConvertTBTaskInfosToAPI(m_testBenchMAPort?.TaskInfos);
      }
    }

    /// <summary>
    /// Gets all available varibale names in calneNix having the format Node:ModelVariable using GenericVariableRef.
    /// </summary>
    /// <value>The IList<String>.</value>
    public IList<string> VariableNames
    {
        get
        {
            CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
            return m_testBenchMAPort.VariableNames;
        }
    }

    /// <summary>
    /// Gets the simultaneous API status.
    /// </summary>
    /// <value>The SimultaneousLevel.</value>
    public TorveVia.Interface.Enum.MAPort.SimultaneousLevel SimultaneousLevel
    {
      get
      {
        CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
        throw new NotImplementedException();
      }
    }
    #endregion
    #endregion

    /// <summary>
    /// cast IConfiguration to VendorSpecificConfig
    /// </summary>
    internal VendorConfig CalneNixConfig
    {
      get
      {
        return (_aDXConfig?.VendorSpecificConfiguration as VendorConfig);
      }
    }

    /// <summary>
    /// cast IConfiguration to SignalGeneratorConfig
    /// </summary>
    internal SignalGeneratorConfig SignalGeneratorConfig
    {
      get
      {
        return _aDXConfig?.SignalGeneratorConfig;
      }
    }

    /// <summary>
    /// cast IConfiguration to CommonConfig
    /// </summary>
    internal CommonConfig CommonConfig
    {
      get
      {
        return _aDXConfig?.CommonConfig;
      }
    }

    private bool disposedValue = false;


    /// <summary>
    ///  The default constructor
    /// </summary>
    public MAPort(string name)
    {
      m_testBenchMAPort = new TorveVia.MAPort.MAPortFactory().CreateMAPort(name);
    }

    #region implementation of IMAPort

    /// <summary>
    /// Loads a configuration from a file.
    /// </summary>
    /// <param name="filepath">The filepath to load the configuration from.</param>
    /// <returns>The configuration.</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortLoadConfigurationException"></exception>
    public IMAPortConfig LoadConfiguration(string filepath)
    {
      try
      {
        if (!File.Exists(filepath))
        {
          throw global::ASAM.XIL.Implementation.Testbench.Common.Error.TestbenchPortExceptionFactory.Create_eCOMMON_FILE_NOT_FOUND(filepath);
        }

        return MAPortConfig.CreateMAConfiguration(filepath);
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Configures the specified MAPort configuration.
    /// </summary>
    /// <param name="config">The MAPortConfig</param>
    /// <param name="forceConfig">if set to <c>true</c> the configuration is forced.</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortConfigApplyException"></exception>
    public void Configure(IMAPortConfig config, bool forceConfig)
    {
      m_log?.LogMessage(LogLevel.TRACE, "Calling " + MethodBase.GetCurrentMethod().Name, false);

      // Configure is allowed only while disconnected. Calling it a second time needs a
      // Disconnect() first, which also clears the stored configuration.
      CheckState(MAPortState.eDISCONNECTED);

      try
      {
        // A config of any other IMAPortConfig type becomes null here, and CalneNixConfig then fails
        // with a NullReferenceException below.
        _aDXConfig = config as MAPortConfig;

        StringBuilder sbPath = new StringBuilder(512);
        // Fills sbPath with the system directory; the capacity of 512 caps the path length that
        // can be read back. The same builder is reused later for the execute directory.
        ImportedAPI.INIReadEx(null, null, @"$SYSTEMDIR\", sbPath, sbPath.Capacity, null);
        String logPath = Path.Combine(sbPath.ToString(), "Logs");
        // The log file name depends on the driver name, so each driver gets its own log file under
        // the Logs folder.
        string filename = "MAPort" + this.CalneNixConfig.DriverName;

        // setup log object
        OpenLog(logPath, filename);

        if (CalneNixConfig.LaunchiTestFlag)
        {
          // When this port is to launch calneNix itself, any of these processes already running stops
          // configuration. This keeps a second instance from opening the solution.
          if ((0 < Process.GetProcessesByName("TestMgr").Length) ||
              (0 < Process.GetProcessesByName("calneNix").Length) ||
              (0 < Process.GetProcessesByName("AutomationPanel").Length) ||
              (0 < Process.GetProcessesByName("Data_Engine").Length))
          {
            String strMessage = "Cannot configure the port when calneNix has already been running.";
            m_log?.LogMessage(LogLevel.ERROR, strMessage, false);
            throw new TorveViaPortException(
                TestbenchPortExceptionFactory.Create_eCOMMON_PORT_CONFIGURATION_FAILED(),
                strMessage);
          }
        }

        // The core must exist before Init, and Init must come before Configure on the test bench
        // port.
        Core calneNixCore = MappingDialogHelper.CreateCore(this.CalneNixConfig.ConfigDrvPath, this.CalneNixConfig.DriverName, true);

        // Initialization
        m_testBenchMAPort.Init(m_log, calneNixCore);

        // MAPort Configuration
        try
        {
          m_testBenchMAPort.Configure(this.CalneNixConfig, forceConfig);
        }
        catch (Exception e)
        {
          m_log?.LogMessage(LogLevel.ERROR,
              $"Exception while configuring Port: {e.Message}", false);
          throw;
        }

        // Still being disconnected after Configure means the bench did not connect. In that case
        // data logging and the calneNix launch are skipped, but the DataLoader is still connected
        // below.
        if (this.State != MAPortState.eDISCONNECTED)
        {
          // Connect Data Logging
          if (!DataLogConnect())
          {
            // Disconnect() runs before the throw so the bench connection is released. It also
            // closes the log, so the error message below is only logged if m_log is still set.
            Disconnect();

            string msg = "Could not connect or DataLoader not supported.";
            m_log?.LogMessage(LogLevel.ERROR, msg, false);

            throw new TorveViaPortException
            (TestbenchPortExceptionFactory.Create_eCOMMON_PORT_CONFIGURATION_FAILED(), msg);

          }

          // Launch calneNix
          if (CalneNixConfig.LaunchiTestFlag)
          {
            //-- for making dll dependency in Exec folder
            //-- getting path
            string projFolderName = Path.GetFileName(
                Path.GetDirectoryName(CalneNixConfig.ConfigDrvPath));

            ImportedAPI.INIReadEx(null, null, @"$EXECUTEDIR\", sbPath, sbPath.Capacity, null);
            string execdir = sbPath.ToString();

            //-- generating process info
            string fname = Path.Combine(execdir, "calneNix.exe");

            var process = new Process
            {
              StartInfo =
                    {
                        FileName = fname,
                        WorkingDirectory = execdir,
                      Arguments = string.Format("/Solution {0} /NoInitErrDlg", projFolderName)
                    }
            };
            // A failed start is only logged; execution goes on to WaitForInputIdle either way.
            if (process.Start())
            {
              m_log?.LogMessage(LogLevel.DEBUG,
                string.Format("Launched {0} solution", projFolderName), false);
            }
            else
            {
              m_log?.LogMessage(LogLevel.ERROR,
                string.Format("Failed to launch {0} solution", projFolderName), false);
            }
            // Wait up to 1 minute for the solution to open.
            if (!process.WaitForInputIdle(60000))
            {
              m_log?.LogMessage(LogLevel.WARN, string.Format(
                "Time out: Waiting for openning the solution."), false);
            }

            //-- Add execute folder into current process
            if (!SetDllDirectory(execdir))
            {
              m_log?.LogMessage(LogLevel.WARN, "Failed to add execute folder.", false);
            }
          }
        }

        //-- For DataLoaderComponent
        if (!DataLoaderConnect())
        {
          Disconnect();

          string msg = "Could not connect or DataLoaderComponent not supported.";
          m_log?.LogMessage(LogLevel.ERROR, msg, false);

          throw new TorveViaPortException
          (TestbenchPortExceptionFactory.Create_eCOMMON_PORT_CONFIGURATION_FAILED(), msg);

        }

        // initialize variable info flags
        InitVariables();
      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        // Test bench exceptions are converted to the XIL exception type before they leave the
        // port. Any other exception passes through unchanged.
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Disconnects the MAPort.
    /// </summary>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.MAPort.Error.MAPortDisconnectException"></exception>
    public void Disconnect()
    {
      // The state check runs before the try block, so a Disconnect in the wrong state throws and
      // leaves the log and configuration in place.
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      try
      {
        //-- DataLogging
        M_threadMain_SetupDataLogEvent(1);   // Delete datalog()

        m_testBenchMAPort?.Disconnect();

        //-- delete datalog folder in Logs
        if (TorveVia.calneNixCommon.CalneNixUtility.DeleteDirectory(
            ADXUtility.GetTempDataLogFolderPath(CalneNixConfig.DriverName), true, 10))
        {
          m_log?.LogMessage(LogLevel.ERROR,
              string.Format("Failed to delete datalog temp folder"), false);
        }

        //-- shut down calneNix
        if (CalneNixConfig.LaunchiTestFlag
            && (Process.GetProcessesByName("Data_Engine").Length > 0))
        {
          if (!string.IsNullOrEmpty(CalneNixConfig.ExitProcName))
          {
            int errcode = -1;
            if ((errcode = TorveVia.calneNixCommon.CalneNixUtility.StartProcedure(
                    this.Name, CalneNixConfig.ExitProcName)) == 0)
            {
              m_log?.LogMessage(LogLevel.DEBUG,
                  $"Called {CalneNixConfig.ExitProcName} procedure",
                  false);
            }
            else
            {
              m_log?.LogMessage(LogLevel.ERROR,
                  $"Failed to send {CalneNixConfig.ExitProcName} procedure. ErrCode={errcode}",
                  false);
            }
          }
          else
          {
            m_log?.LogMessage(LogLevel.WARN,
            $"Exit procedure is not defined. The server won't close calneNix.",
                false);
          }
        }
      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        m_log?.LogMessage(LogLevel.ERROR, te.Message, false);
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
      catch (Exception e)
      {
        m_log?.LogMessage(LogLevel.ERROR, e.Message, false);
        throw;
      }
      finally
      {
        // delete log object
        CloseLog();

        // The finally block runs even when disconnecting fails, so the log is always closed and
        // the configuration cleared. CalneNixConfig is null after this point.
        _aDXConfig = null;
      }
    }

    /// <summary>
    /// Gets the DataType of variable
    /// </summary>
    /// <param name="variableName">name of variable</param>
    /// <returns>datatype</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.MAPort.Error.MAPortException"></exception>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public DataType GetDataType(string variableName)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      return (DataType)m_testBenchMAPort.GetDataType(variableName);
    }

    /// <summary>
    /// Checks whether the variable is readable
    /// </summary>
    /// <param name="variableName">name of variable</param>
    /// <returns>true -- u can read</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.MAPort.Error.MAPortException"></exception>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public bool IsReadable(string variableName)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      return m_testBenchMAPort.IsReadable(variableName);
    }

    /// <summary>
    /// Checks whether the variable is writable
    /// </summary>
    /// <param name="variableName">name of variable</param>
    /// <returns>true -- u can write</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.MAPort.Error.MAPortException"></exception>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public bool IsWritable(string variableName)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
      return m_testBenchMAPort.IsWritable(variableName);
    }

    /// <summary>
    /// Gets the variable info
    /// </summary>
    /// <param name="variableName">name of variable</param>
    /// <returns>variable info</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.MAPort.Error.MAPortException"></exception>
    public IMAPortVariableInfo GetVariableInfo(string variableName)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      // The bench variable info is wrapped in the API type for each call; no cache is kept here.
      return new MAPortVariableInfo(m_testBenchMAPort.GetVariableInfo(variableName));
    }

    /// <summary>
    /// Waits for the breakpoint.
    /// </summary>
    /// <param name="timeout">The maximum waiting time in seconds to add.</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortTimeoutException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortBreakpointException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortSimulationAbortedException"></exception>
    public void WaitForBreakpoint(double timeout)
    {
      CheckState(MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
      throw new NotImplementedException();
    }

    /// <summary>
    /// Creates an empty target script.
    /// </summary>
    /// <returns>The ITargetScript.</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortTargetScriptException"></exception>
    public ITargetScript CreateTargetScript()
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
      throw new NotImplementedException();
    }

    /// <summary>
    /// Not supported at the moment.
    /// </summary>
    /// <param name="filepaths">The filepaths.</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    public void DownloadParameterSets(IList<string> filepaths)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED);
      throw new NotImplementedException();
    }

    /// <summary>
    /// Checks if the variables exist.
    /// </summary>
    /// <param name="variableNames">The havingformat String showing Node:ModelVariable.</param>
    /// <returns>The IList<String>.</returns>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public IList<string> CheckVariableNames(IList<string> variableNames)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
      throw new NotImplementedException();
    }

    /// <summary>
    /// Checks if the variables exist.
    /// </summary>
    /// <param name="variableRefs">The GenericVariableRef.</param>
    /// <returns>The IList<IVariableRef>.</returns>
    public IList<IVariableRef> CheckVariableRefs(IList<IVariableRef> variableRefs)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);
      throw new NotImplementedException();
    }

    /// <summary>
    /// Runs the simulation.
    /// </summary>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    public void StartSimulation()
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED);

      try
      {
        m_testBenchMAPort?.StartSimulation();
      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
    }

    public void StopSimulation()
    {
      CheckState(MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      try
      {
        m_testBenchMAPort?.StopSimulation();
      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
    }

    /// <summary>
    /// Pauses the simulation.
    /// </summary>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    public void PauseSimulation()
    {
      CheckState(MAPortState.eSIMULATION_RUNNING);

      try
      {
        m_testBenchMAPort?.PauseSimulation();
      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
    }

    /// <summary>
    /// Reads the value of the variable.
    /// </summary>
    /// <param name="variableName">The variable name.</param>
    /// <returns>The content of variable.</returns>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public IBaseValue Read(String variableName)
    {
      IVariableRef variableRef = new GenericVariableRef(variableName, ValueRepresentation.ePhysicalValue);
      return Read2(variableRef);
    }
    #region implementation of IMAPort

    /// <summary>
    /// Reads the value of the variable.
    /// </summary>
    /// <param name="variableRef">The id of the variable.</param>
    /// <returns>The content of the variable.</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    public IBaseValue Read2(IVariableRef variableRef)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      // A single read is a simultaneous read of a one-element list. The method name "Read" is
      // passed in the task-name slot, and the first result is returned.
      return ReadSimultaneously2(new List<IVariableRef> { variableRef }, nameof(Read)).First();
    }

    /// <summary>
    /// Reads the value of given variablenames simultaneously. Only one acquisition event, floating point value format and generic variable references restrictions apply.
    /// </summary>
    /// <param name="variableNames">The variable names.</param>
    /// <param name="taskName">Name of the task.</param>
    /// <returns>IList containing BaseValues [Vector, Stream, Matrix etc.].</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortVariableException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortTaskNameException"></exception>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public IList<IBaseValue> ReadSimultaneously(IList<string> variableNames, string taskName)
    {
      List<IVariableRef> variableRefs = new VariableRefFactory().CreateGenericVariableRefs(variableNames,ValueRepresentation.ePhysicalValue).ToList<IVariableRef>();

      return ReadSimultaneously2(variableRefs, taskName);
    }

    /// <summary>
    /// Reads the value of given variablenames simultaneously. Only one acquisition event, floating point value format and generic variable references restrictions apply.
    /// </summary>
    /// <param name="variableRefs">The variable references.</param>
    /// <param name="taskName">Name of the task.</param>
    /// <returns>IList containing BaseValues [Vector, Stream, Matrix etc.].</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortVariableException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortTaskNameException"></exception>
    public IList<IBaseValue> ReadSimultaneously2(IList<IVariableRef> variableRefs, string taskName)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      try
      {
        // Only the variable names are passed on; the value representation and other parts of each
        // reference are not forwarded.
        IList<string> variableNames = variableRefs.Select(v=> v.VariableName)?.ToList();

        return ADXUtility.ConvertTBValueToAPIValue(m_testBenchMAPort?.ReadSimultaneously(variableNames, taskName));

      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
    }

    /// <summary>
    /// Writes data to a port variable.
    /// </summary>
    /// <param name="variableName">The variable name of the port variable.</param>
    /// <param name="value">Data</param>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public void Write(string variableName, IBaseValue value)
    {
      IVariableRef variableRef = new GenericVariableRef(variableName, ValueRepresentation.ePhysicalValue);
      Write2(variableRef, value);
    }

    /// <summary>
    /// Writes data to a port variable.
    /// </summary>
    /// <param name="variableRef">The variable name of the port variable.</param>
    /// <param name="value">Data</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortStateException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortVariableException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortValueFormatException"></exception>
    public void Write2(IVariableRef variableRef, IBaseValue value)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      // A single write is sent as a one-element simultaneous write, with "Write" passed as the
      // task name.
      WriteSimultaneously2(new List<IVariableRef> { variableRef }, new List<IBaseValue> { value }, nameof(Write));
    }

    /// <summary>
    /// Writes the value of given variablenames simultaneously. Only one acquisition event, floating point value format and generic variable references restrictions apply.
    /// </summary>
    /// <param name="variableNames">The variable names.</param>
    /// <param name="values">The values.</param>
    /// <param name="taskName">Name of the task.</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortVariableException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortTaskNameException"></exception>
    [System.Obsolete("This property is deprecated and might be removed in a future version of the standard. So XIL clients are strongly recommended to use the replacement specified in " +
        "the API documentation and the Programmer's Guide Appendix.")]
    public void WriteSimultaneously(IList<string> variableNames, IList<IBaseValue> values, string taskName)
    {
      List<IVariableRef> variableRefs = new VariableRefFactory().CreateGenericVariableRefs(variableNames, ValueRepresentation.ePhysicalValue).ToList<IVariableRef>();

      WriteSimultaneously2(variableRefs, values, taskName); 
    }

    /// <summary>
    /// Writes the value of given variablenames simultaneously. Only one acquisition event, floating point value format and generic variable references restrictions apply.
    /// </summary>
    /// <param name="variableRefs">The variable references.</param>
    /// <param name="values">The values.</param>
    /// <param name="taskName">Name of the task.</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortVariableException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortException"></exception>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortTaskNameException"></exception>
    public void WriteSimultaneously2(IList<IVariableRef> variableRefs, IList<IBaseValue> values, string taskName)
    {
      CheckState(MAPortState.eSIMULATION_STOPPED, MAPortState.eSIMULATION_PAUSED, MAPortState.eSIMULATION_RUNNING);

      try
      {
        IList<string> variableNames = variableRefs.Select(v => v.VariableName)?.ToList();
        m_testBenchMAPort.WriteSimultaneously(variableNames, ADXUtility.ConvertAPIValueToTBValue(values), taskName);
      }
      catch (TorveVia.Interface.Common.Error.TestbenchPortException te)
      {
        throw ADXUtility.ConvertToTestbenchPortException(te);
      }
    }
    #endregion implementation of IMAPort

    /// <summary>
    /// Creates a new Capture object for a specific task window.
    /// </summary>
    /// <param name="taskName">Name of the task.</param>
    /// <returns>An object implementing interface ICapture which can be used to capture data of a task window.</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.Common.Error.TestbenchPortLockingException"></exception>
    public ICapture CreateCapture(string taskName)
    {
      // DataLogManager is set only when Configure connected data logging, so a capture needs a
      // configured, connected port.
      if (DataLogManager == null)
      {
        string msg = "There is no instance of class DataLogManager";
        m_log?.LogMessage(LogLevel.ERROR, msg, false);

        throw new TorveViaPortException(
            TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_CREATE_CAPTURE(), msg);
      }

      //---------------------------------------------
      // Create cTALSATORConfig and add into vcontrols[]
      //---------------------------------------------

      // + create cTALSATORConfig
      cTALSATORConfig vcconfig = new cTALSATORConfig();
      vcconfig.DataLogName = "ADXCapture";
      vcconfig.Setting.LoggingCondition.BaseRate = CalneNixConfig.SamplingInterval;
      // taskInterval: The name of the connector connected to DataLog is the same with task name.
      var taskInterval = ADXUtility.GetTaskIntervalByName(taskName, m_testBenchMAPort.TaskInfos);
      if (taskInterval < 0.0)
      {
        string msg = string.Format("TaskName \"{0}\" doesn't exist", taskName);
        m_log?.LogMessage(LogLevel.ERROR, msg, false);

        throw new TorveViaPortException(
            TestbenchPortExceptionFactory.Create_eCOMMON_COULD_NOT_CREATE_CAPTURE(), msg);
      }
      vcconfig.Setting.LoggingCondition.Interval = taskInterval;

      // The update time is at least 0.5 and at least twice the task interval. For example, an
      // interval of 0.01 gives 0.5, while an interval of 1.0 gives 2.0.
      double iUpdateTime_TM = 0.5;
      if (iUpdateTime_TM < taskInterval)
      {
        iUpdateTime_TM = taskInterval * 2;
      }
      vcconfig.Setting.LoggingCondition.UpdateTime = iUpdateTime_TM;

      // add cTALSATORConfig
      DataLogManager.TargetInfoList.First().AddNewConfig(new List<cTALSATORConfig> { vcconfig });

      // First() cannot fail here, because GetTaskIntervalByName already found this task in the
      // same task list.
      return new Capture(m_log, this, vcconfig,TaskInfos.First(ti=> ti.Name == taskName));
    }

    /// <summary>
    /// Creates a new signal generator object.
    /// </summary>
    /// <returns>An object implementing interface ISignalGenerator.</returns>
    /// <exception cref="T:ASAM.XIL.Interfaces.Testbench.Common.Error.TestbenchPortLockingException"></exception>
    public ISignalGenerator CreateSignalGenerator()
    {
        // DataLoaderManager is set only by a successful Configure.
        if (DataLoaderManager == null)
        {
            string msg = "There is no instance of class ";
            m_log?.LogMessage(LogLevel.ERROR, msg, false);

            throw new TorveViaPortException(
                MAPortExceptionFactory.Create_eMA_COULD_NOT_CREATE_SIGNALGENERATOR(), msg);
        }

        return new SignalGenerator(m_log,this, DataLoaderManager);
    }


    /// <summary>
    /// Initializes the variable info.
    /// </summary>
    private void InitVariables()
    {
    }

    /// <summary>
    /// Checks if the current MAPort state equals the validStates.
    /// </summary>
    /// <param name="validStates">The valid states.</param>
    /// <exception cref="T:ASAM.XIL.Interfaces.Common.Error.MAPort.MAPortStateException"></exception>
    private void CheckState(params MAPortState[] validStates)
    {
      // Every public operation that checks state goes through here. State is read from the test
      // bench port, so after Dispose() has cleared that port the read throws before any state
      // comparison is made.
      if (!validStates.Contains(State))
      {
        String strMessage = "It is invalid operation in this state: " + State.ToString();
        m_log?.LogMessage(LogLevel.WARN, strMessage, false);
        throw new TorveViaPortException(
            TestbenchPortExceptionFactory.Create_eCOMMON_INVALID_STATE(), strMessage);
      }
    }

    /// <summary>
    /// Evaluate Operator.
    /// </summary>
    /// <param name="leftOperand">Left operand.</param>
    /// <param name="rightOperand">Right operand.</param>
    /// <param name="compOperator">Comparison operator.</param>
    private bool EvaluateCondition(Int64 leftOperand, Int64 rightOperand, string compOperator)
    {
      // Unknown operators evaluate to false rather than throwing.
      switch (compOperator)
      {
        case "==": return leftOperand == rightOperand;
        case "<": return leftOperand < rightOperand;
        case "<=": return leftOperand <= rightOperand;
        case ">": return leftOperand > rightOperand;
        case ">=": return leftOperand >= rightOperand;
        default: return false;
      }
    }

    /// <summary>
    ///   Creates the data log manager and initializes data logging.
    /// </summary>
    /// <returns> True if data logging was initialized. </returns>
    private bool DataLogConnect()
    {
      bool ret = false;
      try
      {
        // Initialization
        DataLogManager = new TcNgiDataLogManager(m_log, this);
        // Mode 0 loads DataLog.dlf from the local model folder, then rebuilds and executes the
        // controls. An exception here makes DataLogConnect return false, but DataLogManager stays
        // assigned.
        M_threadMain_SetupDataLogEvent(0);    // Create vContrls[] and Initialize
        ret = true;
      }
      catch (Exception e)
      {
        m_log?.LogMessage(LogLevel.ERROR, e.Message, false);
      }

      return ret;
    }

    /// <summary>
    /// Sets up data logging.
    /// mode 0 : Set file in vContrls[] (Initialize)
    ///      1 : Delete vContrls[] (Delete)
    ///      2 : Reconnect
    /// </summary>
    /// <param name="mode"></param>
    private void M_threadMain_SetupDataLogEvent(int mode)
    {
      // Modes: 0 initializes, 1 terminates, 2 reconnects; any other value does nothing. Only a
      // reconnect failure is swallowed; failures in the other modes reach the caller.
      if (mode == 0)
      {
        m_log?.LogMessage(LogLevel.TRACE, "Initializing TcNgi Data Logging.", false);
        // Read DataLog's xml file, build controls and execute
        if (DataLogManager != null)
        {
          DataLogManager.Load(System.IO.Path.Combine(CalneNixConfig.LocalModelFolderPath, "DataLog.dlf"));
          DataLogManager.Rebuild();
          DataLogManager.Execute();
          m_log?.LogMessage(LogLevel.DEBUG, "Successfully ready for TcNgi Data Logging.", false);
        }
      }
      else if (mode == 1)
      {
        m_log?.LogMessage(LogLevel.TRACE, "Terminating TcNgi Data Logging.", false);

        if (DataLogManager != null)
        {
          DataLogManager.Terminate();
          m_log?.LogMessage(LogLevel.DEBUG, "Terminated datalog connection", false);
        }
      }
      else if (mode == 2)
      {
        m_log?.LogMessage(LogLevel.TRACE, "Reconnecting TcNgi Data Logging.", false);

        if (DataLogManager != null)
        {
          try
          {
            DataLogManager.ReConnectTarget();
          }
          catch (Exception e)
          {
            m_log?.LogMessage(LogLevel.ERROR, "Error while reconnecting datalog:" + e.Message, false);
          }
        }
      }
    }

    /// <summary>
    /// Initialize DataLoaderComponent object.
    /// </summary>
    /// <returns>true -- success to connect;
    ///false -- fail</returns>
    private bool DataLoaderConnect()
    {
        bool ret = false;
        try
        {
            // The manager is assigned before Connect, so after a failed connect DataLoaderManager
            // is not null even though this returns false.
            DataLoaderManager = new DataLoaderManager(m_log, this);
            DataLoaderManager.Connect();

            ret = true;
        }
        catch (Exception ex)
        {
            m_log?.LogMessage(LogLevel.ERROR, ex.Message, false);
            return false;
        }

        return ret;
    }
    #region log functions

    /// <summary>
    ///   Create directory with path and open new log file.
    /// </summary>
    /// <param name="logDirPath">Directory path to make.</param>
    /// <param name="fileName">File name of log file.</param>
    /// <returns> If success Open returns true. Otherwise it returns False. </returns>
    private bool OpenLog(string logDirPath, string fileName)
    {
      //--reset
      if (m_log != null)
        CloseLog();

      m_log = new TorveVia.Common.Log();
      m_log.LogMask = this.CommonConfig.GetLogLevel();
      bool bRet = m_log.Open(logDirPath, fileName, true);

      //--trace
      Trace.Listeners.Add(new TorveVia.calneNixCommon.LogTraceListener(m_log));

      return bRet;
    }

    /// <summary>
    ///   Close log and delete log object.
    /// </summary>
    private void CloseLog()
    {
      if (m_log != null)
      {
        m_log.Close();
        m_log = null;
      }
    }

    #endregion

    #endregion

    #region IDisposable Support

    /// <summary>
    /// The finalizer passes false, so only the disposed flag is set; the test bench port and the
    /// log are released only through Dispose().
    /// </summary>
    ~MAPort()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      this.Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        // Managed members are released only on an explicit Dispose.
        if (disposing)
        {
          m_testBenchMAPort?.Dispose(); m_testBenchMAPort = null; 
          CloseLog();
        }

        // Setting the flag makes repeated Dispose calls do nothing.
        disposedValue = true;
      }
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      this.Dispose(true);
    }

    #endregion
  }
}

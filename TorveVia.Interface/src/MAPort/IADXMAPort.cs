/*
 * Contract for a model-access port: Configure applies an IADXConfiguration, the simulation is
 * started, paused and stopped, variables are read and written by name, either singly or as a set
 * within a task, and variable and task metadata can be queried. State changes, directory-transfer
 * status and raw notifications reach subscribers through events.
 */
using TorveVia.Interface.Common;
using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Common.ValueContainer;
using TorveVia.Interface.Enum.DirXfer;
using TorveVia.Interface.Enum.MAPort;
using TorveVia.Interface.Enum.ValueContainer;
using Model;
using System;
using System.Collections.Generic;

namespace TorveVia.Interface.MAPort
{
    /// <summary>
    /// The change type and error code are passed by ref, so a handler may overwrite them, and each
    /// later handler of a multicast sees the new values; the addendum array comes with its own
    /// count.
    /// </summary>
    public delegate void NotifyEventHandler(ref object pvChangeType, ref int pnError, Array addendumData, int addendumCount);

    public delegate void StatusChangedEventHandler(MAPortState state);

    public delegate void DirXferStatusChangedEventHandler(TransferStatusEnum state);

    /// <summary>
    /// The port also reads and writes the model data by index (IADXDSPAccessor) and saves the
    /// target information over telnet (IADXTelnetAccessor); the driver reaches both through it.
    /// </summary>
    public interface IADXMAPort : IPort, IADXDSPAccessor, IADXTelnetAccessor
    {
        event ConfirmSaveTargetInfoEventHandler ConfirmSaveTargetInfoEvent;

        double SimulationStepSize { get; }

        IList<string> VariableNames { get; }
        IList<string> TaskNames { get; }
        IList<ITaskInfo> TaskInfos { get; }
        MAPortState State { get; }

        event NotifyEventHandler NotifyEvent;
        event StatusChangedEventHandler StatusChangedEvent;
        event DirXferStatusChangedEventHandler DirXferStatusChangedEvent;

        IADXConfiguration ADXConfiguration { get; }

        void Configure(IADXConfiguration config, bool forceConfig);
        DataType GetDataType(string variableName);
        IADXMAPortVariableInfo GetVariableInfo(string variableName);
        bool IsReadable(string variableName);
        bool IsWritable(string variableName);
        bool ReloadRequired { get; set; }

        void PauseSimulation();

        IBaseValue Read(string variableName);
        
        IList<IBaseValue> ReadSimultaneously(IList<string> variableNames, string taskName);

        void StartSimulation();
        void StopSimulation();
        void Write(string variableName, IBaseValue value);

        /// <summary>
        /// Names and values come as two separate lists, together with the name of the task they are
        /// written in.
        /// </summary>
        void WriteSimultaneously(IList<string> variableNames, IList<IBaseValue> values, string taskName);


        // methods for handling non-ADX variable decimation and processing
        void Init(ILog log, Core modelCore);
        Core ModelCore { get; }
        bool Terminating { get; set; }

        /// <summary>
        /// The index-based members exchange untyped Arrays; SetModelParam and SetSysParam take a
        /// single array, so any values they set travel inside it.
        /// </summary>
        Array DataIndexes { get; set; }
        Array MonitorTHDataIndexes { get; set; }
        Array GetCurrentData(Array dataIndexes);
        Array GetModelParam(Array dataIndexes);
        void SetModelParam(Array dataIndexes);
        Array GetSysParam(Array dataIndexes);
        void SetSysParam(Array dataIndexes);
    }
}

/*
 * Declares callback signatures that receive a target and, for the file, update, error, start and
 * stop callbacks, a configuration as well. Also declares an interface through which a port gives a
 * variable's description by name and reads a value by variable reference.
 */
using System;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;


namespace NordaTec.ASAM.XIL.Server.Common.Capturing
{
    public delegate void OpenFileEvent(cTALSATORTarget target, cTALSATORConfig config, string path);
    public delegate void UpdateEvent(cTALSATORTarget target, cTALSATORConfig config, UInt64 updatedCount, UInt64 bufefrOverCount);
    public delegate void ErrorEvent(cTALSATORTarget target, cTALSATORConfig config, SystemException exception);
    public delegate void CloseFileEvent(cTALSATORTarget target, cTALSATORConfig config, String path);
    public delegate void StartEvent(cTALSATORTarget target, cTALSATORConfig config);
    public delegate void StopEvent(cTALSATORTarget target, cTALSATORConfig config);
    public delegate void ModelStartEvent(cTALSATORTarget target);
    public delegate void ModelTermEvent(cTALSATORTarget target);

    public interface ICapturablePort
    {
        IVariableInfo GetVariableInfo(string variableName);

        IBaseValue Read2(IVariableRef variableRef);
    }
}

/*
 * Holds the capability record that TcNgiInfoClient.Get reads from a target: its system type, which
 * stays Unknown until set, and three feature switches that default to false.
 */
using Microsoft.VisualBasic.FileIO;

namespace NordaTec.TcNgi.Components.Utility
{
public class TcNgiInfo
{
    private SystemType systemType = SystemType.Unknown;
    private bool datalog;
    private bool iocfg;
    private bool netcfg;

    public SystemType SystemType
    {
        get {return systemType;}
        set {systemType = value;}
    }

    public bool DataLog
    {
        get {return datalog;}
        set {datalog = value;}
    }

    public bool IOCfg
    {
        get {return iocfg;}
        set {iocfg = value;}
    }

    public bool NetCfg
    {
        get {return netcfg;}
        set {netcfg = value;}
    }
}
}

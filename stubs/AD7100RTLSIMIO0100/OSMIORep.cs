// Stand-in for the DSP-access COM server AD7100RTLSIMIO0100 (coclass OSMIORep with its system collection and data
// containers) that TorveVia's ADXDSPAccessor (025) reaches the real-time DSP through. No DSP board is reachable
// from this machine: the repository holds no system, and adding one (connecting to a target) fails with the
// server's "cannot connect the command socket" error. Compiled into TorveVia beside 025's interop declarations.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace AD7100RTLSIMIO0100
{
    public class OSMIORep : ISMIORepDisp, CIMSSMLib.ISMIORepDisp
    {
        private readonly SystemCollection m_systems = new SystemCollection();

        public string Identifier => "OSMIORep";

        public object Systems => m_systems;

        private class SystemCollection : ISMSystemCollectionDisp
        {
            public int Count => 0;

            public object Add(object in_vSystemInfo, object in_vBefore, object in_vAfter)
            {
                throw new COMException("The DSP target is not connected.",
                    (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_CONNECT_CMD_SOCKET);
            }

            public void Remove(object in_vIndex)
            {
                throw new COMException("No DSP system " + in_vIndex + " is connected.",
                    (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
            }

            public object Item(object in_vIndex)
            {
                throw new COMException("No DSP system " + in_vIndex + " is connected.",
                    (int)enum_AD7100RTLSIMIO_ERROR_DEFINITION.enum_AD7100RTLSIMIO_E_GENERAL);
            }

            public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
        }
    }

    /// <summary>The model's data containers (monitor and storage uploads), by number or name.</summary>
    public interface OIMSDataContainers
    {
        object Item(object in_vIndex);
    }

    public interface OIMSDataContainer
    {
        object DataCollection { get; }

        object GetContAttribute(int in_nAttributeID);
    }

    public interface OIMSDataCollection
    {
        object Item(object in_vIndex);
    }

    public interface OIMSData
    {
        object ArrayData { get; }
    }
}

namespace TorveVia.MAPort
{
    /// <summary>
    /// The kinds of change the DSP server's converter notifies (first element of its change array).
    /// </summary>
    public enum ModelNotifyChangeType
    {
        NT_UPLOADCURRENTDATA = 1,
        NT_UPLOADDATAMONITORTH,
        NT_EXECMODECHANGED,
        NT_RTMODULEREDOWNLOADED,
        NT_EVENTOUT,
        NT_COMDUMPFRAME,
        NT_ENCDECEVENTACTION,
        NT_SEQSTART,
        NT_SEQFINISH,
        NT_MAXCLIENTCONNECTIONSREACHED,
        NT_CONNECTIONLOST,
    }
}

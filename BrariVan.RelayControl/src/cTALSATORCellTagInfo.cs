/*
 * Pairs a relay configuration parameter with a parameter-name object. The two-argument constructor
 * sets both fields once, and the parameterless constructor leaves both null.
 */
using NordaTec.TcNgi.Components.RelayCfgInfo;

namespace BrariVan.RelayControl
{
    class cTALSATORCellTagInfo
    {
        private RelayConfigParameterInfo m_relayConfigParameterInfo;
        private object m_prmName;
        public cTALSATORCellTagInfo() { }
        public cTALSATORCellTagInfo(RelayConfigParameterInfo in_relayConfigParameterInfo, object in_prmName)
        {
            m_relayConfigParameterInfo = in_relayConfigParameterInfo;
            m_prmName = in_prmName;
        }  
    }
}

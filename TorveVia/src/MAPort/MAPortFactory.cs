/*
 * Creates an ADXMAPort for a given name, returned through the IADXMAPortFactory interface.
 */
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using TorveVia.Interface.MAPort;

namespace TorveVia.MAPort
{
    public class MAPortFactory : IADXMAPortFactory
    {
        public IADXMAPort CreateMAPort(string name)
        {
            return new ADXMAPort(name);
        }
    }
}

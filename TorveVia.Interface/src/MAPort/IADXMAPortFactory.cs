/*
 * Creates a model-access port under the given name.
 */
namespace TorveVia.Interface.MAPort
{
    public interface IADXMAPortFactory
    {
        IADXMAPort CreateMAPort(string name);
    }
}
